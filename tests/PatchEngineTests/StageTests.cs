/*
 * Each test builds a small installation through UpdateTests.Installation and adds PatchFile
 * elements, registry actions, services or external actions to the shared patch. It then seeds
 * files, registry values and machine settings on the Machine, runs the engine once with /S:AD and
 * checks the files, registry, service records and logs left behind. Every run here is expected to
 * return 0. That includes the run whose external action names a missing program, so that test
 * proves the roll back through restored files instead.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PatchEngineTests
{
    /// <summary>
    /// End-to-end runs of the stages after the requirements: registry, deployment rules, screen files,
    /// dictionaries, services and COM registration, and the roll back of a failed update.
    /// </summary>
    public class StageTests
    {
        /// <summary>
        /// Builds a LOCAL PatchFile that copies name from {root}\source\doc to the same name in
        /// {root}\install\doc, with attributes spliced in raw before the closing tag. For example,
        /// DocFile("com.dll", "ComRegister='true'") targets install\doc\com.dll with ComRegister
        /// set.
        /// </summary>
        private static string DocFile(string name, string attributes)
        {
            return "<PatchFile SourceType='LOCAL' SourceFolder='{root}\\source\\doc' SourceFile='" + name + "' TargetFolder='{root}\\install\\doc' " +
                   "TargetFile='" + name + "' " + attributes + " />";
        }

        [Fact]
        public void RegistryActionsChangeTheRegistryAndGetDataValuesExpandInPaths()
        {
            // Goes in the {top} slot at patch level. It reads the Doc value under the name DocDir,
            // which the notes.txt target uses as its folder.
            const string top = "<RegistryActions><RegistryAction Name='DocDir' Action='get_data' BaseKey='HKEY_LOCAL_MACHINE' " +
                               "SubKey='SOFTWARE\\Example\\Paths' ValueName='Doc' /></RegistryActions>";
            // Goes in the product's {more} slot. The checks after the run cover each action: a
            // value created, a value removed and a whole key removed.
            const string more = "<RegistryActions>" +
                                "<RegistryAction Action='create_value' BaseKey='HKEY_LOCAL_MACHINE' SubKey='SOFTWARE\\Example\\Settings' ValueName='Level' ValueData='2' />" +
                                "<RegistryAction Action='delete_value' BaseKey='HKEY_LOCAL_MACHINE' SubKey='SOFTWARE\\Example\\Settings' ValueName='Old' />" +
                                "<RegistryAction Action='delete_key' BaseKey='HKEY_LOCAL_MACHINE' SubKey='SOFTWARE\\Example\\Stale' /></RegistryActions>";
            string files = "<PatchFile SourceType='LOCAL' SourceFolder='{root}\\source\\doc' SourceFile='notes.txt' TargetFolder='[DocDir]' TargetFile='notes.txt' />";
            using (Machine m = UpdateTests.Installation(top: top, files: files, more: more))
            {
                m.Write("source/doc/notes.txt", "notes");
                m.Dir("elsewhere");
                // Points the value read by DocDir at the directory made on the line before.
                m.SetRegistry(@"SOFTWARE\Example\Paths", "Doc", m.PathOf("elsewhere"));
                m.SetRegistry(@"SOFTWARE\Example\Settings", "Old", "1");
                // Stale is given a value, so the delete_key check covers a key that is not empty.
                m.SetRegistry(@"SOFTWARE\Example\Stale", "Any", "1");

                Assert.Equal(0, m.Run("/S:AD"));

                // notes.txt arriving under elsewhere shows that [DocDir] took the registry value.
                Assert.Equal("notes", m.Read("elsewhere/notes.txt"));
                Assert.Equal("2", m.ReadRegistry(@"SOFTWARE\Example\Settings", "Level"));
                Assert.Null(m.ReadRegistry(@"SOFTWARE\Example\Settings", "Old"));
                Assert.False(m.RegistryKeyExists(@"SOFTWARE\Example\Stale"));
            }
        }

        [Fact]
        public void DeploymentRulesSkipOlderOptionalAndForeignFilesAndPickTheCountrysSource()
        {
            // Helper.dll shares Tool.dll's version window, optional.txt and PatchLog.xsl deploy
            // only if found, server.txt is limited to ACC_SERVER, and forms.txt and letters.txt
            // are country specific. user.scr carries the Country line.
            string files =
                "<PatchFile SourceType='LOCAL' SourceFolder='{root}\\source\\bin' SourceFile='Helper.dll' TargetFolder='{root}\\install\\bin' " +
                "TargetFile='Helper.dll' MinVersion='1.0.0.0' MaxVersion='2.5.0.0' />" +
                DocFile("optional.txt", "DeployOnlyIfFound='true'") +
                DocFile("server.txt", "AppliesToConfigurations='ACC_SERVER'") +
                DocFile("forms.txt", "IsCountrySpecific='true'") +
                DocFile("letters.txt", "IsCountrySpecific='true'") +
                "<PatchFile SourceType='EMBEDDED' SourceFolder='Files.Support' SourceFile='PatchLog.xsl' TargetFolder='{root}\\install\\doc' " +
                "TargetFile='PatchLog.xsl' DeployOnlyIfFound='true' />" +
                DocFile("user.scr", "");
            using (Machine m = UpdateTests.Installation(files: files))
            {
                // The source copy is made with a higher argument. Even so, the check after the run
                // expects the installed copy to still equal PatchEngine.exe byte for byte, so the
                // version window must turn it away.
                m.Versioned("install/bin/Helper.dll", false);
                m.Versioned("source/bin/Helper.dll", true, 3);
                m.Write("source/doc/optional.txt", "optional");
                m.Write("source/doc/server.txt", "server");
                m.Write("source/doc/forms.txt", "default forms");
                // A folder named after the Country value sits beside the default source, and the
                // check expects it to win.
                m.Write("source/doc/en_can/forms.txt", "canadian forms");
                m.Write("install/doc/letters.txt", "old letters", 2);
                m.Write("source/doc/letters.txt", "letters");
                // An installed copy exists, so the embedded PatchLog.xsl passes its
                // DeployOnlyIfFound rule.
                m.Write("install/doc/PatchLog.xsl", "old log style", 2);
                m.Write("install/doc/user.scr", "Country=en_can");
                m.Write("source/doc/user.scr", "Country=en_can");
                m.SetMachine("ApplicationDataDirectory", m.Dir("data"));
                m.Dir("data/Accounting/Screen");

                Assert.Equal(0, m.Run("/S:AD"));

                Assert.Equal("new", m.Read("install/doc/readme.txt"));
                Assert.Equal(File.ReadAllBytes(m.PathOf("app/PatchEngine.exe")), File.ReadAllBytes(m.PathOf("install/bin/Helper.dll")));
                // optional.txt has a source but no installed copy, and server.txt is skipped on a
                // machine with no accounting server settings.
                Assert.False(m.Exists("install/doc/optional.txt"));
                Assert.False(m.Exists("install/doc/server.txt"));
                Assert.Equal("canadian forms", m.Read("install/doc/forms.txt"));
                // letters.txt has no en_can variant, so the default source replaces the old copy.
                Assert.Equal("letters", m.Read("install/doc/letters.txt"));
                Assert.Contains("xsl:stylesheet", m.Read("install/doc/PatchLog.xsl"));
            }
        }

        [Fact]
        public void OnAnAccountingServerScreenActivationIsCarriedOverAndDictionariesAreUpdated()
        {
            string files = "<PatchFile SourceType='LOCAL' SourceFolder='{root}\\source\\screen' SourceFile='user.scr' " +
                           "TargetFolder='{root}\\data\\Accounting\\Screen' TargetFile='user.scr' BackupFolder='screen' Backup='true' />";
            // The whole patch is limited to ACC_SERVER, and the settings below make this machine
            // an accounting server.
            using (Machine m = UpdateTests.Installation(patch: "AppliesToConfigurations='ACC_SERVER'", files: files))
            {
                // The installed screen file holds a registration name and activation, which the
                // new source leaves blank.
                m.Write("data/Accounting/Screen/user.scr", "Country=en_us\nRegistrationName=Acme\nActivation=XYZ-1\nLayout=old", 2);
                m.Write("source/screen/user.scr", "Country=en_us\nRegistrationName=\nActivation=\nLayout=new");
                m.Write("data/Accounting/Wininst/stale.dct", "dictionary");
                m.SetMachine("ApplicationDataDirectory", m.PathOf("data"));
                m.SetMachine("LocalApplicationDataDirectory", m.Dir("local"));
                m.SetMachine("SharedDirectory", m.Dir("shared"));
                m.SetMachine("AccountingInstalled", "1");
                m.SetMachine("AccountingServer", "1");

                Assert.Equal(0, m.Run("/S:AD"));

                // The merged file takes the new layout but keeps the registration lines from the
                // installed copy.
                string screen = m.Read("data/Accounting/Screen/user.scr");
                Assert.Contains("Layout=new", screen);
                Assert.Contains("RegistrationName=Acme", screen);
                Assert.Contains("Activation=XYZ-1", screen);
                Assert.True(m.Exists("shared/DictionaryUpdater.dll"));
                // Updating the dictionaries places DictionaryUpdater.dll in the shared folder and
                // removes the stale .dct file.
                Assert.False(m.Exists("data/Accounting/Wininst/stale.dct"));
                Assert.Contains("Updating dictionary files.", m.Log("patch"));
            }
        }

        [Fact]
        public void ServicesAreStoppedReinstalledAndRestartedAndComFilesRegistered()
        {
            const string more = "<Services><Service Name='ToolSvc' Stop='true' Restart='true' UnInstall='true' ReInstall='true' " +
                                "BinaryPath='{root}\\install\\bin\\Tool.dll' /></Services>";
            using (Machine m = UpdateTests.Installation(files: DocFile("com.dll", "ComRegister='true'"), more: more))
            {
                m.Write("source/doc/com.dll", "com");
                // The service's state file starts as running, with an old binary path.
                m.Write("services/ToolSvc.service", "binPath=old\nstate=RUNNING\n");

                Assert.Equal(0, m.Run("/S:AD"));

                // Query lines are dropped, leaving only commands that change state. The service is
                // stopped and started once, then stopped, deleted, recreated and started again.
                string[] done = m.Read("services/sc.log").Split('\n').Where(l => l.Length > 0 && !l.StartsWith("query")).ToArray();
                Assert.Equal(new[] { "stop ToolSvc", "start ToolSvc", "stop ToolSvc", "delete ToolSvc", "create ToolSvc", "start ToolSvc" }, done);
                Assert.Contains("state=RUNNING", m.Read("services/ToolSvc.service"));
                // The recreated service points at the installed Tool.dll; backslashes are turned
                // to slashes before comparing.
                Assert.Contains("install/bin/Tool.dll", m.Read("services/ToolSvc.service").Replace('\\', '/'));
                Assert.Contains("register " + m.PathOf("install/doc/com.dll"), m.Read("services/regsvr32.log").Replace('\\', '/'));
            }
        }

        [Fact]
        public void AFailureAfterDeploymentRollsBackFilesAndProductManifest()
        {
            // The Convert action launches a program that does not exist and waits for it, which is
            // the failure after deployment.
            const string more = "<Services><Service Name='ToolSvc' Stop='true' Restart='true' UnInstall='true' ReInstall='true' " +
                                "BinaryPath='{root}\\install\\bin\\Tool.dll' /></Services>" +
                                "<ExternalActions><ExternalAction Name='Convert' ActionType='LAUNCH_EXE' File='{root}\\missing-program' Wait='true' /></ExternalActions>";
            string files = DocFile("style.xsl", "") + DocFile("user.scr", "BackupFolder='doc' Backup='true'");
            using (Machine m = UpdateTests.Installation(files: files, more: more))
            {
                m.Write("source/doc/style.xsl", "style");
                m.Write("install/doc/user.scr", "Layout=old", 2);
                m.Write("source/doc/user.scr", "Layout=new");
                m.Write("services/ToolSvc.service", "binPath=old\nstate=RUNNING\n");

                // The exit code stays 0 even though the action fails.
                Assert.Equal(0, m.Run("/S:AD"));

                // user.scr is put back from its backup.
                Assert.Equal("Layout=old", m.Read("install/doc/user.scr"));
                Assert.Contains("state=RUNNING", m.Read("services/ToolSvc.service"));

                // The installed Tool.dll starts out equal to PatchEngine.exe, as the backup check
                // in UpdateTests shows, so this proves the original returned.
                Assert.Equal(File.ReadAllBytes(m.PathOf("app/PatchEngine.exe")), File.ReadAllBytes(m.PathOf("install/bin/Tool.dll")));
                Assert.Equal("old", m.Read("install/doc/readme.txt"));
                // The manifest must match the original text exactly, single quotes included,
                // whereas a rewritten one uses double quotes.
                Assert.Equal(UpdateTests.ProductManifest, m.Read("pm/ProductManifest.xml"));
                // TempLog.xml stays after a roll back; a successful run removes it.
                Assert.True(m.Exists("patch/TempLog.xml"));
                Assert.DoesNotContain("Exception Caught in RollBack", m.Read("patch/TempLog.xml"));
            }
        }
    }
}
