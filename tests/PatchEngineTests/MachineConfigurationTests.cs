/*
 * Sets the AccountingInstalled and AccountingServer flags in the test host's registry. It then
 * checks how MachineConfigurationAnalyzer matches comma-separated configuration lists against
 * them, and deletes the flags again.
 */
using Microsoft.Win32;
using Sage.Install.Sparrow.Libraries;
using Xunit;

namespace PatchEngineTests
{
    /// <summary>
    /// Matching of configuration lists against the machine flags in HKLM\SOFTWARE\PatchEngine.
    /// </summary>
    public class MachineConfigurationTests
    {
        private const string KeyPath = @"SOFTWARE\PatchEngine";

        [Fact]
        public void AServerMatchesListsNamingItsConfiguration()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                key.SetValue("AccountingInstalled", "1");
                key.SetValue("AccountingServer", "1");
            }
            try
            {
                var analyzer = new MachineConfigurationAnalyzer();
                // The list naming ACC_SERVER matches even though ESTIMATING in it does not fit.
                // The list of ESTIMATING alone fails, and an empty list matches.
                Assert.True(analyzer.IsMachineInAValidConfiguration("ESTIMATING, ACC_SERVER"));
                Assert.False(analyzer.IsMachineInAValidConfiguration("ESTIMATING"));
                Assert.True(analyzer.IsMachineInAValidConfiguration(""));
                Assert.True(analyzer.tcACC_SERVER());
                Assert.False(analyzer.tcESTIMATING());
            }
            finally
            {
                // Only the two values are removed; the key itself is left in place.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath, true))
                {
                    key.DeleteValue("AccountingInstalled", false);
                    key.DeleteValue("AccountingServer", false);
                }
            }
        }
    }
}
