/*
 * Builds a throwaway machine under the temp folder for end-to-end runs of PatchEngine.exe under
 * Mono. The constructor copies the built exe and DictionaryUpdater.dll into app. The helpers then
 * lay out files with chosen versions and ages, Mono file-registry values and the manifest. Run
 * starts the engine with environment variables pointing it at this machine's registry and services
 * folders. Log and Read let tests inspect the results, and Dispose removes the whole root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml.Linq;

namespace PatchEngineTests
{
    /// <summary>
    /// One test machine in a temp folder: a copy of PatchEngine.exe with its manifest beside it, a registry
    /// (MONO_REGISTRY_PATH), the service stand-in's state (SERVICE_STUB_DIR) and the files a test makes.
    /// </summary>
    internal sealed class Machine : IDisposable
    {
        public readonly string Root;
        public readonly string App;
        public readonly string Services;
        private readonly string _registry;
        /// <summary>
        /// Found once per test run by walking up from the build folder until PatchEngine.sln
        /// appears. Run uses it to put the stubs/sc and stubs/regsvr32 folders first on PATH.
        /// </summary>
        private static readonly string Repo = FindRepo();

        public Machine()
        {
            // Eight hex digits of a new GUID keep the roots of separate tests apart while keeping
            // paths short.
            Root = Path.Combine(Path.GetTempPath(), "pe-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            App = Dir("app");
            Services = Dir("services");
            _registry = Dir("registry");
            string bin = Bin();
            File.Copy(Path.Combine(bin, "PatchEngine.exe"), Path.Combine(App, "PatchEngine.exe"));
            File.Copy(Path.Combine(bin, "DictionaryUpdater.dll"), Path.Combine(App, "DictionaryUpdater.dll"));
        }

        /// <summary>A folder under the machine's root, created.</summary>
        public string Dir(string relative)
        {
            string path = Path.Combine(Root, relative);
            Directory.CreateDirectory(path);
            return path;
        }

        public string PathOf(string relative) { return Path.Combine(Root, relative); }

        public string Write(string relative, string text, int daysAgo = 0)
        {
            string path = PathOf(relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            // daysAgo backdates the file, e.g. 2 gives a write time two days before now, for tests
            // that compare file ages.
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysAgo));
            return path;
        }

        /// <summary>A PE file of version 1.0.0.0 (PatchEngine.exe) or 2.5.0.0 (this test assembly).</summary>
        public string Versioned(string relative, bool newVersion, int daysAgo = 0)
        {
            string path = PathOf(relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Overwrites any existing file; the old version is copied from the exe the constructor
            // placed in App.
            File.Copy(newVersion ? typeof(Machine).Assembly.Location : Path.Combine(App, "PatchEngine.exe"), path, true);
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysAgo));
            return path;
        }

        public string Read(string relative) { return File.ReadAllText(PathOf(relative)); }

        public bool Exists(string relative) { return File.Exists(PathOf(relative)); }

        /// <summary>Sets a string value under HKEY_LOCAL_MACHINE in Mono's file registry.</summary>
        public void SetRegistry(string subKey, string name, string value)
        {
            string file = ValuesFile(subKey);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            XElement values = File.Exists(file) ? XElement.Load(file) : new XElement("values");
            // Removing any value of the same name first keeps each name once, so a second call
            // replaces the value rather than adding another.
            values.Elements("value").Where(v => (string)v.Attribute("name") == name).Remove();
            values.Add(new XElement("value", new XAttribute("name", name), new XAttribute("type", "string"), value));
            values.Save(file);
        }

        /// <summary>The machine settings that the engine's registry analyzer reads.</summary>
        public void SetMachine(string name, string value) { SetRegistry(@"SOFTWARE\PatchEngine", name, value); }

        public string ReadRegistry(string subKey, string name)
        {
            string file = ValuesFile(subKey);
            if (!File.Exists(file)) return null;
            return XElement.Load(file).Elements("value").Where(v => (string)v.Attribute("name") == name)
                .Select(v => v.Value).FirstOrDefault();
        }

        /// <summary>
        /// A key counts as present when its folder exists, even if it has no values file yet.
        /// </summary>
        public bool RegistryKeyExists(string subKey) { return Directory.Exists(Path.GetDirectoryName(ValuesFile(subKey))); }

        private string ValuesFile(string subKey)
        {
            // Each key becomes a folder path of lower-case names, e.g. SOFTWARE\PatchEngine
            // becomes LocalMachine/software/patchengine/values.xml under the registry folder.
            return Path.Combine(_registry, "LocalMachine", subKey.ToLowerInvariant().Replace('\\', '/'), "values.xml");
        }

        /// <summary>Writes PatchManifest.xml beside the exe; "{root}" stands for the machine's root folder.</summary>
        public void Manifest(string xml)
        {
            // Root is XML-escaped before substitution, so characters such as & in the temp path
            // cannot break the manifest.
            File.WriteAllText(Path.Combine(App, "PatchManifest.xml"), xml.Replace("{root}", SecurityElement.Escape(Root)));
        }

        /// <summary>Runs the engine as a user would, silent, and returns its exit code.</summary>
        public int Run(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(App, "PatchEngine.exe") + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                WorkingDirectory = App,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // MONO_IOMAP=all lets the engine's Windows-style paths, with backslashes and any
            // letter case, resolve on this file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = _registry;
            start.EnvironmentVariables["SERVICE_STUB_DIR"] = Services;
            start.EnvironmentVariables["PATH"] = Path.Combine(Repo, "stubs/sc") + ":" + Path.Combine(Repo, "stubs/regsvr32") + ":" +
                                                 Environment.GetEnvironmentVariable("PATH");
            using (Process process = Process.Start(start))
            {
                // Both streams are drained without waiting, so a full pipe cannot stall the
                // engine; the output itself is discarded.
                process.StandardOutput.ReadToEndAsync();
                process.StandardError.ReadToEndAsync();
                // A run longer than two minutes is killed and reported as a timeout instead of
                // hanging the test.
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException("PatchEngine.exe did not finish");
                }
                return process.ExitCode;
            }
        }

        /// <summary>The newest XML log the run wrote in the patch folder.</summary>
        public string Log(string patchFolder)
        {
            // The manifest is skipped and, of the remaining XML files, the one written last is
            // returned; with none, the result is an empty string, not null.
            return new DirectoryInfo(PathOf(patchFolder)).GetFiles("*.xml").Where(f => f.Name != "PatchManifest.xml")
                .OrderBy(f => f.LastWriteTimeUtc).Select(f => File.ReadAllText(f.FullName)).LastOrDefault() ?? "";
        }

        public void Dispose()
        {
            // Cleanup is best effort: IO and access errors are swallowed so they cannot replace
            // the test's own result.
            try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        /// <summary>The test's build folder (xunit may run a shadow copy elsewhere).</summary>
        private static string Bin()
        {
            // CodeBase rather than Location points at the build folder, where PatchEngine.exe sits
            // beside the test assembly.
            return Path.GetDirectoryName(new Uri(typeof(Machine).Assembly.CodeBase).LocalPath);
        }

        private static string FindRepo()
        {
            string dir = Bin();
            while (!File.Exists(Path.Combine(dir, "PatchEngine.sln"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}
