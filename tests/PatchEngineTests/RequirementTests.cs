/*
 * Runs the engine silently on machines prepared by UpdateTests.Installation. Each test checks that
 * a failed requirement, a running banned process or a write-protected target stops the run before
 * deployment. After each run the installed Tool.dll and readme.txt must still be the old copies,
 * no Updates folder may be staged, and a log must carry the matching message. The minimum-version
 * test then reruns with /f and expects the new files in place.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace PatchEngineTests
{
    /// <summary>
    /// End-to-end runs of PatchEngine.exe /S:AD that must stop before anything is deployed: the requirements checks,
    /// a banned process that runs and a target file that cannot be opened for writing.
    /// </summary>
    public class RequirementTests
    {
        [Fact]
        public void WithNoProductFoundNothingIsTouched()
        {
            using (Machine m = UpdateTests.Installation())
            {
                // Removing the installed Tool.dll leaves no product for the engine to find, so not
                // even Backups may be created.
                File.Delete(m.PathOf("install/bin/Tool.dll"));

                m.Run("/S:AD");

                Assert.False(m.Exists("install/bin/Tool.dll"));
                Assert.Equal("old", m.Read("install/doc/readme.txt"));
                Assert.False(Directory.Exists(m.PathOf("patch/Updates")));
                Assert.False(Directory.Exists(m.PathOf("patch/Backups")));
                Assert.Contains("was not found on this computer", m.Log("patch"));
            }
        }

        [Fact]
        public void AFileOlderThanMinVersionFailsTheRequirementsUnlessForced()
        {
            using (Machine m = UpdateTests.Installation())
            {
                m.Manifest(UpdateTests.Patch.Replace("MinVersion='1.0.0.0'", "MinVersion='2.0.0.0'")
                    .Replace("{patch}", "").Replace("{top}", "").Replace("{files}", "").Replace("{more}", ""));

                m.Run("/S:AD");

                AssertNothingDeployed(m);
                Assert.Contains("Minimum version check failed", m.Log("patch"));

                // /f forces the same update past the failed check, after which both files match
                // their sources.
                m.Run("/S:AD", "/f");

                Assert.Equal(File.ReadAllBytes(m.PathOf("source/bin/Tool.dll")), File.ReadAllBytes(m.PathOf("install/bin/Tool.dll")));
                Assert.Equal("new", m.Read("install/doc/readme.txt"));
            }
        }

        [Fact]
        public void ATargetNewerThanItsRuleLessUpdateFileFailsTheRequirements()
        {
            using (Machine m = UpdateTests.Installation())
            {
                m.Write("install/doc/readme.txt", "old");
                // The update file is dated two days before the installed one, so the target is the
                // newer of the two.
                m.Write("source/doc/readme.txt", "new", 2);

                m.Run("/S:AD");

                AssertNothingDeployed(m);
                Assert.Contains("At least one file is too new", m.Log("patch"));
            }
        }

        [Fact]
        public void AProductManifestVersionWithoutTheRequiredSubstringFailsTheRequirements()
        {
            using (Machine m = UpdateTests.Installation(patch: "PMProductVersionsMustContain='12.'"))
            {
                m.Run("/S:AD");

                AssertNothingDeployed(m);
                Assert.Contains("failed Version Substring Check", m.Log("patch"));
                // The failed check must leave the product manifest's version entries as they were.
                Assert.Contains("Version='11.1.0' CurrentVersion=''", m.Read("pm/ProductManifest.xml"));
            }
        }

        [Fact]
        public void ARunningBannedProcessAbortsTheUpdate()
        {
            // The banned name is sleep.exe, matched here by a running sleep process. The outcome
            // is a cancel recorded in patch/TempLog.xml.
            const string banned = "<BannedProcesses Handling='RETRY'>" +
                "<BannedProcess Name='sleep.exe' FailureMessage='Sleep runs' AdviceMessage='Stop it' /></BannedProcesses>";
            using (Machine m = UpdateTests.Installation(top: banned))
            using (Process sleep = Start("sleep", "60"))
            {
                try
                {
                    m.Run("/S:AD");

                    AssertNothingDeployed(m);
                    Assert.True(m.Exists("patch/TempLog.xml"));
                    Assert.Contains("You have chosen to cancel the installation", m.Read("patch/TempLog.xml"));
                }
                finally
                {
                    // The sleep process is killed whatever the outcome, so it does not outlive the
                    // test.
                    sleep.Kill();
                }
            }
        }

        [Fact]
        public void ATargetFileThatCannotBeOpenedForWritingAbortsTheUpdate()
        {
            using (Machine m = UpdateTests.Installation())
            {
                string readme = m.PathOf("install/doc/readme.txt");
                // chattr +i makes the readme immutable, so opening it for writing fails. The flag
                // is cleared in finally before any assertion, so Dispose can delete the folder.
                Chattr("+i", readme);
                try
                {
                    m.Run("/S:AD");
                }
                finally
                {
                    Chattr("-i", readme);
                }

                AssertNothingDeployed(m);
                // The engine reports the path in Windows form, with backslashes after the machine
                // root.
                Assert.Contains("The following file was locked: " + m.Root + "\\install\\doc\\readme.txt", m.Log("patch"));
            }
        }

        /// <summary>Tool.dll and readme.txt are the old ones and no update was staged.</summary>
        private static void AssertNothingDeployed(Machine m)
        {
            // The installed Tool.dll was copied from PatchEngine.exe, so byte equality with it
            // shows the old file is still in place.
            Assert.Equal(File.ReadAllBytes(m.PathOf("app/PatchEngine.exe")), File.ReadAllBytes(m.PathOf("install/bin/Tool.dll")));
            Assert.Equal("old", m.Read("install/doc/readme.txt"));
            Assert.False(Directory.Exists(m.PathOf("patch/Updates")));
        }

        private static Process Start(string file, string args)
        {
            return Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
        }

        private static void Chattr(string flag, string path)
        {
            using (Process chattr = Start("chattr", flag + " \"" + path + "\""))
            {
                chattr.WaitForExit();
                Assert.Equal(0, chattr.ExitCode);
            }
        }
    }
}
