using System;
using System.Diagnostics;

namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// A process that must not run while the patch is applied.
    /// </summary>
    public class BannedProcess
    {
        public string Name { get; set; }
        public string FailureMessage { get; set; }
        public string AdviceMessage { get; set; }

        // The same for every banned process of a patch (one attribute in the manifest).
        public BANNED_PROC_HANDLING Handling { get; set; }

        public BANNED_PROC_HANDLING GetHandlingType()
        {
            return Handling;
        }

        /// <summary>
        /// True when a process of this name runs; a trailing ".exe" is ignored.
        /// </summary>
        public bool IsRunning()
        {
            string name = Name;
            if (name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - 4);
            }

            Process[] processes = Process.GetProcessesByName(name);
            foreach (Process p in processes)
            {
                p.Dispose();
            }

            return processes.Length > 0;
        }
    }
}
