/*
 * Reads install folders and machine flags from one registry key into read-only properties, once
 * per instance. The constructor opens the key, passes it to ReadString for five folder values and
 * to ReadFlag for five flags, then disposes it. ReadFlag builds on ReadString, so a missing key or
 * value becomes "" and then false. StdLib and StrMan create a new instance for each lookup, so
 * each lookup sees the registry as it is at that moment.
 */
using System;
using Microsoft.Win32;

namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// Folders and machine flags read once, at construction, from HKLM\SOFTWARE\PatchEngine.
    /// Absent key or values read as "" / false.
    /// </summary>
    public class tsRegistryAnalyzer
    {
        private const string KEY_PATH = @"SOFTWARE\PatchEngine";

        public string OfficeDirectory { get; private set; }
        public string SharedDirectory { get; private set; }
        public string ApplicationDataDirectory { get; private set; }
        public string LocalApplicationDataDirectory { get; private set; }
        public string ProductManifestPath { get; private set; }
        public bool IsAccountingInstalled { get; private set; }
        public bool IsServer { get; private set; }
        public bool IsWorkstationFull { get; private set; }
        public bool IsWorkstationPartial { get; private set; }
        public bool IsEstimatingInstalled { get; private set; }

        public tsRegistryAnalyzer()
        {
            // OpenSubKey returns null when the key is absent. The using statement accepts null,
            // and ReadString checks for it, so a missing key does not throw.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KEY_PATH))
            {
                OfficeDirectory = ReadString(key, "OfficeDirectory");
                SharedDirectory = ReadString(key, "SharedDirectory");
                ApplicationDataDirectory = ReadString(key, "ApplicationDataDirectory");
                LocalApplicationDataDirectory = ReadString(key, "LocalApplicationDataDirectory");
                ProductManifestPath = ReadString(key, "ProductManifestPath");
                IsAccountingInstalled = ReadFlag(key, "AccountingInstalled");
                IsServer = ReadFlag(key, "AccountingServer");
                IsWorkstationFull = ReadFlag(key, "AccountingWorkstationFull");
                IsWorkstationPartial = ReadFlag(key, "AccountingWorkstationPartial");
                IsEstimatingInstalled = ReadFlag(key, "EstimatingInstalled");
            }
        }

        private static string ReadString(RegistryKey key, string name)
        {
            if (key == null)
            {
                return "";
            }
            object value = key.GetValue(name);
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// "1" or "true" (any case), or a DWORD 1, is true.
        /// </summary>
        private static bool ReadFlag(RegistryKey key, string name)
        {
            // Trimming lets " 1 " count as true. Any other text, such as "yes" or "0", reads as
            // false.
            string value = ReadString(key, name).Trim();
            return value == "1" || String.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
