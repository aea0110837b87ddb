/*
 * Gives each test its own temp folder with Screen and backup subfolders and checks ScreenFile. The
 * country code is read from the given file, or from Screen/<name>.scr when that file is missing.
 * TransferActivationInformation takes RegistrationName and Activation from the backup copy while
 * keeping the other lines.
 */
using System;
using System.IO;
using Sage.Install.Sparrow.Libraries;
using Xunit;

namespace PatchEngineTests
{
    /// <summary>
    /// Screen files: where they are read from, their country and the activation copied from a backup.
    /// </summary>
    public class ScreenFileTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pe-scr-" + Guid.NewGuid().ToString("N"));

        public ScreenFileTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "Screen"));
            Directory.CreateDirectory(Path.Combine(_dir, "backup"));
        }

        public void Dispose() { Directory.Delete(_dir, true); }

        private string PathOf(string relative) { return Path.Combine(_dir, relative); }

        [Fact]
        public void TheCountryComesFromTheGivenFileOrElseTheScreenFolder()
        {
            File.WriteAllText(PathOf("given.scr"), "Country=en_aus\r\n");
            File.WriteAllText(PathOf("Screen/main.scr"), "Country=en_can\r\n");

            var given = new ScreenFile(PathOf("given.scr"), _dir, "main");
            Assert.True(given.IsCountryCodeAustralia);
            Assert.False(given.IsCountryCodeCanada);

            // missing.scr does not exist, so the country must come from Screen/main.scr.
            var fallback = new ScreenFile(PathOf("missing.scr"), _dir, "main");
            Assert.True(fallback.IsCountryCodeCanada);
            Assert.False(fallback.IsCountryCodeAustralia);
        }

        [Fact]
        public void ActivationIsCopiedFromTheBackupAndTheRestKept()
        {
            File.WriteAllText(PathOf("main.scr"), "Country=en_can\r\nRegistrationName=Old\r\nOther=keep\r\n");
            File.WriteAllText(PathOf("backup/main.scr"), "RegistrationName=New Co\r\nActivation=ABC\r\nOther=backup\r\n");
            var screen = new ScreenFile(PathOf("main.scr"), _dir, "main");

            screen.TransferActivationInformation("main", PathOf("backup"));

            // RegistrationName is replaced in place and Other keeps the local value. Activation,
            // absent locally, is appended at the end.
            Assert.Equal(new[] { "Country=en_can", "RegistrationName=New Co", "Other=keep", "Activation=ABC" },
                         File.ReadAllLines(PathOf("main.scr")));
            // A name with no screen file in the backup folder raises ApplicationException.
            Assert.Throws<ApplicationException>(() => screen.TransferActivationInformation("none", PathOf("backup")));
        }
    }
}
