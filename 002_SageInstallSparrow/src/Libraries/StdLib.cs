using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// File and process helpers used by the engine.
    /// </summary>
    public static class StdLib
    {
        /// <summary>
        /// Starts the file with the flags as arguments, waiting for it to exit when asked. Returns
        /// false when it cannot be started.
        /// </summary>
        public static bool LaunchFile(string file, string flags, bool wait)
        {
            using (Process process = new Process())
            {
                process.StartInfo.FileName = file;
                process.StartInfo.Arguments = flags;
                process.StartInfo.UseShellExecute = false;

                try
                {
                    process.Start();
                }
                catch (Exception)
                {
                    return false;
                }

                if (wait)
                {
                    process.WaitForExit();
                }
            }

            return true;
        }

        /// <summary>
        /// The product manifest the registry points at, or "" when there is none on disk.
        /// </summary>
        public static string GetProductManifestPath()
        {
            string path = new tsRegistryAnalyzer().ProductManifestPath;
            if (path != "" && File.Exists(path))
            {
                return path;
            }
            return "";
        }

        /// <summary>
        /// "major.minor.build.private" of the file's version resource (zeros when it has none).
        /// </summary>
        public static string GetVersionInfoAsString(string path)
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
            return String.Format("{0}.{1}.{2}.{3}", info.FileMajorPart, info.FileMinorPart,
                                 info.FileBuildPart, info.FilePrivatePart);
        }

        /// <summary>
        /// True when both files hold the same bytes.
        /// </summary>
        public static bool DoFilesMatch(string fileA, string fileB)
        {
            return new FileInfo(fileA).Length == new FileInfo(fileB).Length &&
                   File.ReadAllBytes(fileA).SequenceEqual(File.ReadAllBytes(fileB));
        }

        /// <summary>
        /// Copies the file into the folder under the same name, creating the folder and
        /// overwriting.
        /// </summary>
        public static void CopyFile(string sourceFile, string destinationFolder)
        {
            Directory.CreateDirectory(destinationFolder);
            File.Copy(sourceFile, Path.Combine(destinationFolder, Path.GetFileName(sourceFile)), true);
        }

        /// <summary>
        /// Deletes the files in the folder that match the pattern, e.g. "*.dct".
        /// </summary>
        public static void CleanFolderByExtension(string folder, string pattern)
        {
            foreach (string file in Directory.GetFiles(folder, pattern))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Opens the file with the desktop's default program.
        /// </summary>
        public static void LaunchWebPage(string path)
        {
            ProcessStartInfo info = new ProcessStartInfo(path);
            info.UseShellExecute = true;
            using (Process.Start(info))
            {
            }
        }
    }
}
