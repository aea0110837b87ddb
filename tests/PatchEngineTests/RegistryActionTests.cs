/*
 * Drives RegistryAction through create, read, update, no-op and delete actions on a key under a
 * fresh GUID. Each step is checked against the registry, and the key's creation also against
 * Mono's file-registry folder.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Sage.Install.Sparrow.CoreObjects;
using Xunit;

namespace PatchEngineTests
{
    /// <summary>
    /// Each kind of RegistryAction on HKEY_LOCAL_MACHINE, in the registry folder test.runsettings names.
    /// </summary>
    public class RegistryActionTests
    {
        [Fact]
        public void EachActionChangesOrReadsTheRegistryAsNamed()
        {
            string id = Guid.NewGuid().ToString("N");
            string subKey = @"SOFTWARE\PatchEngineTests\" + id;
            // This is where Mono stores the key when the test host's MONO_REGISTRY_PATH is
            // /tmp/patchengine-tests-registry, with key names lower-cased.
            string folder = Path.Combine("/tmp/patchengine-tests-registry/LocalMachine/software/patchenginetests", id);
            Func<string, string, RegistryAction> act = (action, data) =>
            {
                var a = new RegistryAction { Action = action, BaseKey = "HKEY_LOCAL_MACHINE", SubKey = subKey, ValueName = "V", ValueData = data };
                a.PerformAction();
                return a;
            };
            try
            {
                act("create_key", null);
                Assert.True(Directory.Exists(folder), "the test host does not use MONO_REGISTRY_PATH from test.runsettings");
                act("create_value", "one");
                Assert.Equal("one", act("get_data", null).ValueData);
                // Upper-case SET_DATA must still take effect, while do_nothing must leave the
                // value at two.
                act("SET_DATA", "two");
                act("do_nothing", "three");
                Assert.Equal("two", act("get_data", null).ValueData);
                act("delete_value", null);
                // Reading a deleted value raises ApplicationException rather than returning null.
                Assert.Throws<ApplicationException>(() => act("get_data", null));
                act("delete_key", null);
                Assert.Null(Registry.LocalMachine.OpenSubKey(subKey));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\PatchEngineTests", false);
            }
        }
    }
}
