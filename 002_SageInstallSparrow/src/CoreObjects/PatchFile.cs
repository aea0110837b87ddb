using System.IO;
using Sage.Install.Sparrow.Libraries;

namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// A file the patch deploys: where it comes from, where it goes and how.
    /// </summary>
    public class PatchFile
    {
        public PF_SOURCE_TYPE SourceType { get; set; }
        public string SourceFolder { get; set; }
        public string SourceFile { get; set; }
        public string TargetFolder { get; set; }
        public string TargetFile { get; set; }
        public string BackupFolder { get; set; }
        public string MinVersion { get; set; }
        public string MaxVersion { get; set; }
        public string AppliesToConfigurations { get; set; }
        public bool MustExist { get; set; }
        public bool Backup { get; set; }
        public bool DeployOnlyIfFound { get; set; }
        public bool IgnoreDateTimeCheck { get; set; }
        public bool IsCountrySpecific { get; set; }
        public bool ComRegister { get; set; }
        public bool GACInstall { get; set; }
        public bool RegisterAssembly { get; set; }

        // Set by this run.
        public string SourceVersion { get; set; }
        public string TargetVersion { get; set; }
        public bool Deployed { get; set; }

        /// <summary>
        /// The source path, not expanded. An embedded source is a resource name, joined with a dot.
        /// </summary>
        public string Source()
        {
            if (SourceType == PF_SOURCE_TYPE.EMBEDDED)
            {
                return SourceFolder + "." + SourceFile;
            }

            return SourceFolder + "\\" + SourceFile;
        }

        /// <summary>
        /// The target path, not expanded.
        /// </summary>
        public string Target()
        {
            return TargetFolder + "\\" + TargetFile;
        }

        /// <summary>
        /// False for an embedded source, which is not a file on disk.
        /// </summary>
        public bool SourceExists()
        {
            if (SourceType == PF_SOURCE_TYPE.EMBEDDED)
            {
                return false;
            }

            return File.Exists(StrMan.ExpVar(Source()));
        }

        public bool TargetExists()
        {
            return File.Exists(StrMan.ExpVar(Target()));
        }
    }
}
