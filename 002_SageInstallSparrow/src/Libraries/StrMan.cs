using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// Expands [Name] variables in strings: those added with AddVariable and a few built-ins.
    /// </summary>
    public static class StrMan
    {
        private const string EXECUTING_ASSEMBLY_PATH = "[ExecutingAssemblyPath]";
        private const string OFFICE_DIRECTORY = "[tsofficedirectory]";

        // Names include their brackets and compare case-insensitively.
        private static readonly Dictionary<string, string> variables =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Adds a variable such as "[Name]"; a later call with the same name replaces the value.
        /// </summary>
        public static void AddVariable(string name, string value)
        {
            variables[name] = value;
        }

        /// <summary>
        /// Replaces every known [Name] in one pass; unknown names stay as they are.
        /// </summary>
        public static string ExpandVariables(string s)
        {
            if (s == null)
            {
                return "";
            }

            return Regex.Replace(s, @"\[[^\[\]]*\]", m => Lookup(m.Value));
        }

        public static string ExpVar(string s)
        {
            return ExpandVariables(s);
        }

        private static string Lookup(string name)
        {
            // Added variables win over the built-ins.
            string value;
            if (variables.TryGetValue(name, out value))
            {
                return value;
            }

            if (String.Equals(name, EXECUTING_ASSEMBLY_PATH, StringComparison.OrdinalIgnoreCase))
            {
                Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(StrMan).Assembly;
                return Path.GetDirectoryName(assembly.Location);
            }

            if (String.Equals(name, OFFICE_DIRECTORY, StringComparison.OrdinalIgnoreCase))
            {
                return new tsRegistryAnalyzer().OfficeDirectory;
            }

            return name;
        }
    }
}
