/*
 * Performs one registry operation described by string fields. The Action text is parsed
 * case-insensitively into an action kind, BaseKey is mapped onto one of the five root hives, and
 * the operation runs on SubKey and ValueName. Reading fills ValueData, and writing uses ValueData
 * as the string to store.
 */
using System;
using Microsoft.Win32;

namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// One change to, or one read from, the registry.
    /// </summary>
    public class RegistryAction
    {
        public string Name { get; set; }

        // The name of a REGISTRY_ACTION member, in any case.
        public string Action { get; set; }
        public string BaseKey { get; set; }
        public string SubKey { get; set; }
        public string ValueName { get; set; }

        // get_data stores the value read here.
        public string ValueData { get; set; }

        /// <summary>
        /// Deleting what is missing does nothing; setting or reading a missing key or value throws.
        /// </summary>
        public void PerformAction()
        {
            // An unknown action name throws before any registry key is opened.
            REGISTRY_ACTION action = (REGISTRY_ACTION)Enum.Parse(typeof(REGISTRY_ACTION), Action, true);
            if (action == REGISTRY_ACTION.do_nothing)
            {
                // Returning before GetBaseKey means a do_nothing entry needs no valid BaseKey.
                return;
            }

            RegistryKey root = GetBaseKey();

            switch (action)
            {
                case REGISTRY_ACTION.create_key:
                    // CreateSubKey opens the key if it exists or creates it with any missing
                    // parents. Only its existence matters here, so the handle is closed at once.
                    root.CreateSubKey(SubKey).Close();
                    break;

                case REGISTRY_ACTION.delete_key:
                    // The false argument makes a missing subtree a no-op instead of an error.
                    root.DeleteSubKeyTree(SubKey, false);
                    break;

                case REGISTRY_ACTION.create_value:
                    // Unlike set_data, this creates the key path when it is missing.
                    using (RegistryKey key = root.CreateSubKey(SubKey))
                    {
                        key.SetValue(ValueName, ValueData);
                    }
                    break;

                case REGISTRY_ACTION.set_data:
                    using (RegistryKey key = OpenExistingKey(root, true))
                    {
                        key.SetValue(ValueName, ValueData);
                    }
                    break;

                case REGISTRY_ACTION.delete_value:
                    using (RegistryKey key = root.OpenSubKey(SubKey, true))
                    {
                        if (key != null)
                        {
                            // The false argument makes a missing value a no-op.
                            key.DeleteValue(ValueName, false);
                        }
                    }
                    break;

                case REGISTRY_ACTION.get_data:
                    using (RegistryKey key = OpenExistingKey(root, false))
                    {
                        // GetValue returns null for a missing value. Other values are turned into
                        // text, so a DWORD of 5 is stored as "5".
                        object value = key.GetValue(ValueName);
                        if (value == null)
                        {
                            throw new ApplicationException("Registry value not found: " + BaseKey + "\\" + SubKey + "\\" + ValueName);
                        }
                        ValueData = value.ToString();
                    }
                    break;
            }
        }

        /// <summary>
        /// The caller owns the returned key and disposes it with using.
        /// </summary>
        private RegistryKey OpenExistingKey(RegistryKey root, bool writable)
        {
            RegistryKey key = root.OpenSubKey(SubKey, writable);
            if (key == null)
            {
                throw new ApplicationException("Registry key not found: " + BaseKey + "\\" + SubKey);
            }
            return key;
        }

        private RegistryKey GetBaseKey()
        {
            // Matching is case-insensitive, so "hkey_current_user" works, but short forms such as
            // "HKLM" fall through to the exception.
            switch (BaseKey.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE":
                    return Registry.LocalMachine;
                case "HKEY_CURRENT_USER":
                    return Registry.CurrentUser;
                case "HKEY_CLASSES_ROOT":
                    return Registry.ClassesRoot;
                case "HKEY_USERS":
                    return Registry.Users;
                case "HKEY_CURRENT_CONFIG":
                    return Registry.CurrentConfig;
                default:
                    throw new ApplicationException("Unknown registry base key: " + BaseKey);
            }
        }
    }
}
