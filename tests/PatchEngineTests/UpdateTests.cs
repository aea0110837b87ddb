/*
 * Builds the shared installation that StageTests also uses, and runs one full successful update
 * against it. Installation seeds Tool.dll and readme.txt in both trees, writes the product
 * manifest and points ProductManifestPath at it. It then fills the four placeholders of Patch and
 * hands the result to the Machine. The success test checks deployment, backups, update copies,
 * manifest changes, reports and an external action run through /bin/sh.
 */
using System.IO;
using Xunit;

namespace PatchEngineTests
{
    /// <summary>
    /// End-to-end runs of PatchEngine.exe /S:AD on a small installation: one product "Tool" whose Tool.dll goes from
    /// 1.0.0.0 to 2.5.0.0 and whose readme.txt is replaced.
    /// </summary>
    public class UpdateTests
    {
        internal const string ProductManifest =
            "<ProductManifest><Suites><Suite Name='Suite' Version='11'><Products>" +
            "<Product ProductName='Tool' Version='11.1.0' CurrentVersion=''/><Product ProductName='Extra' Version='11.1.0' CurrentVersion=''/>" +
            "</Products><SIMManagedProducts><SIMManagedProduct Name='Data' Version='1'/></SIMManagedProducts></Suite></Suites></ProductManifest>";

        /// <summary>The patch with "{files}" replaced by extra PatchFile elements and "{more}" by more product parts.</summary>
        internal const string Patch =
            "<Patch Name='Example' Description='Example update' PatchVersion='11.5.0' PatchSuiteBuild='42' SuiteName='Suite' SuiteVersion='11' " +
            "AppliesTo='Tool 11' AssociatedApplications='Extra' SIMManagedProductName='Data' SIMManagedProductVersion='2' " +
            "PatchLocalLocation='{root}\\patch' {patch}>{top}<Products>" +
            "<Product Name='Tool' KeyFile='{root}\\install\\bin\\Tool.dll' ProductManifestVersion='11.2.0'><Files>" +
            "<PatchFile SourceType='LOCAL' SourceFolder='{root}\\source\\bin' SourceFile='Tool.dll' TargetFolder='{root}\\install\\bin' " +
            "TargetFile='Tool.dll' BackupFolder='bin' MinVersion='1.0.0.0' MaxVersion='2.5.0.0' Backup='true' />" +
            "<PatchFile SourceType='LOCAL' SourceFolder='{root}\\source\\doc' SourceFile='readme.txt' TargetFolder='{root}\\install\\doc' " +
            "TargetFile='readme.txt' BackupFolder='doc' Backup='true' />{files}</Files>{more}</Product></Products></Patch>";

        /// <summary>
        /// Empty defaults give the plain two-file patch. {patch} adds attributes to the Patch tag,
        /// {top} goes before Products, {files} goes after the two built-in files and {more} goes
        /// after Files inside Tool. Callers dispose the Machine with using.
        /// </summary>
        internal static Machine Installation(string patch = "", string top = "", string files = "", string more = "")
        {
            var m = new Machine();
            m.Versioned("install/bin/Tool.dll", false, 2);
            m.Versioned("source/bin/Tool.dll", true);
            m.Write("install/doc/readme.txt", "old", 2);
            m.Write("source/doc/readme.txt", "new");
            m.Write("pm/ProductManifest.xml", ProductManifest);
            m.SetMachine("ProductManifestPath", m.PathOf("pm/ProductManifest.xml"));
            // The placeholders are replaced in sequence, so inserted text that names a later
            // placeholder would be replaced too. {root} is left as it stands here.
            m.Manifest(Patch.Replace("{patch}", patch).Replace("{top}", top).Replace("{files}", files).Replace("{more}", more));
            return m;
        }

        [Fact]
        public void AnUpdateThatSucceedsDeploysBacksUpRecordsEverythingAndLaunchesItsActions()
        {
            // Quotes and > are entity-encoded in Flags. The relative launched.txt is checked under
            // app, the working directory of the run.
            const string launch = "<ExternalActions><ExternalAction Name='Note' ActionType='LAUNCH_EXE' File='/bin/sh' " +
                                  "Flags='-c &quot;echo done &gt; launched.txt&quot;' Wait='true' /></ExternalActions>";
            using (Machine m = Installation(more: launch))
            {
                // An earlier backup of readme.txt already exists, and the check after the run
                // expects it to be kept rather than overwritten.
                m.Write("patch/Backups/doc/readme.txt", "earliest");

                Assert.Equal(0, m.Run("/S:AD"));

                // Updates receives copies of the new files, Backups the installed ones, and the
                // install tree the source files.
                Assert.True(m.Exists("patch/Updates/bin/Tool.dll"));
                Assert.Equal("new", m.Read("patch/Updates/doc/readme.txt"));
                Assert.Equal(File.ReadAllBytes(m.PathOf("app/PatchEngine.exe")), File.ReadAllBytes(m.PathOf("patch/Backups/bin/Tool.dll")));
                Assert.Equal("earliest", m.Read("patch/Backups/doc/readme.txt"));
                Assert.Equal(File.ReadAllBytes(m.PathOf("source/bin/Tool.dll")), File.ReadAllBytes(m.PathOf("install/bin/Tool.dll")));
                Assert.Equal("new", m.Read("install/doc/readme.txt"));
                Assert.True(m.Exists("patch/Backups/ProductManifest.xml"));

                string pm = m.Read("pm/ProductManifest.xml");
                Assert.Contains("ProductName=\"Tool\" Version=\"11.2.0\" CurrentVersion=\"1.0.0.0\"", pm);
                Assert.Contains("ProductName=\"Extra\" Version=\"11.5.0\"", pm);
                Assert.Contains("Name=\"Data\" Version=\"2\"", pm);

                // The report file is named after the patch Name and records PatchSuiteBuild.
                Assert.Contains("Suite Build Version: 42", m.Read("patch/Example MANIFEST.txt"));
                Assert.Contains("PatchManifest.xsl", m.Read("patch/PatchManifest.xml"));
                Assert.Contains("Found=\"true\"", m.Read("patch/PatchManifest.xml"));
                Assert.True(m.Exists("patch/PatchManifest.xsl"));
                Assert.True(m.Exists("patch/PatchLog.xsl"));
                string log = m.Log("patch");
                Assert.Contains("PatchLog.xsl", log);
                Assert.Contains("STAGE STARTED: LAUNCHING_EXTERNAL_ACTIONS", log);
                Assert.DoesNotContain("FATAL_ERROR", log);
                // A successful run removes TempLog.xml, unlike the roll back case.
                Assert.False(m.Exists("patch/TempLog.xml"));
                // The output comes from the echo in Flags, including its trailing newline.
                Assert.Equal("done\n", m.Read("app/launched.txt"));
            }
        }
    }
}
