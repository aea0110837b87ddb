using System;
using System.Diagnostics;
using System.Threading;
using Sage.Install.Sparrow.Libraries;

namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// A Windows service named by the manifest, driven through the service control client sc.exe.
    /// </summary>
    public class Service
    {
        private const int PollIntervalMs = 250;
        private const int PollTimeoutMs = 30000;

        public string Name { get; set; }
        public bool Stop { get; set; }
        public bool Restart { get; set; }
        public bool UnInstall { get; set; }
        public bool ReInstall { get; set; }

        /// <summary>
        /// The binary that Install registers; variables are expanded when it is used.
        /// </summary>
        public string BinaryPath { get; set; }

        public bool HasBeenStopped { get; private set; }
        public bool HasBeenUnInstalled { get; private set; }
        public bool HasBeenReInstalled { get; private set; }

        /// <summary>
        /// True when the service manager knows the service (the query exits with 0).
        /// </summary>
        public bool Installed
        {
            get
            {
                string output;
                return RunSc("query \"" + Name + "\"", out output) == 0;
            }
        }

        public bool Started
        {
            get { return QueryState() == "RUNNING"; }
        }

        public bool Stopped
        {
            get { return QueryState() == "STOPPED"; }
        }

        /// <summary>
        /// Stops a service that is not already stopped and waits until it is. Only a service this
        /// call actually stopped counts as stopped by this run, so a rollback does not start a
        /// service that was off before the run.
        /// </summary>
        public void StopService()
        {
            if (Stopped)
            {
                return;
            }

            ChangeState("stop", "STOPPED");
            HasBeenStopped = true;
        }

        /// <summary>
        /// Starts a service that is not already running and waits until it runs.
        /// </summary>
        public void StartService()
        {
            if (Started)
            {
                return;
            }

            ChangeState("start", "RUNNING");
        }

        /// <summary>
        /// Registers the service with BinaryPath as its binary.
        /// </summary>
        public void Install()
        {
            string path = StrMan.ExpVar(BinaryPath);
            RunScOrThrow("create \"" + Name + "\" binPath= \"" + path + "\"");
            HasBeenReInstalled = true;
        }

        /// <summary>
        /// Removes the service from the service manager.
        /// </summary>
        public void Uninstall()
        {
            RunScOrThrow("delete \"" + Name + "\"");
            HasBeenUnInstalled = true;
        }

        /// <summary>
        /// Issues a start or stop, then polls the query until the wanted state is reached or the
        /// timeout passes.
        /// </summary>
        private void ChangeState(string command, string wantedState)
        {
            string output;
            int exitCode = RunSc(command + " \"" + Name + "\"", out output);

            int waited = 0;
            string state = QueryState();
            while (state != wantedState && exitCode == 0 && waited < PollTimeoutMs)
            {
                Thread.Sleep(PollIntervalMs);
                waited += PollIntervalMs;
                state = QueryState();
            }

            if (state != wantedState)
            {
                throw new ApplicationException(String.Format(
                    "Service {0} did not reach state {1} after sc {2} (exit code {3}, state {4}): {5}",
                    Name, wantedState, command, exitCode, state, output.Trim()));
            }
        }

        /// <summary>
        /// The state name from the query's STATE line (e.g. "STATE : 4  RUNNING" gives RUNNING),
        /// or "" when the service is not found.
        /// </summary>
        private string QueryState()
        {
            string output;
            if (RunSc("query \"" + Name + "\"", out output) != 0)
            {
                return "";
            }

            foreach (string line in output.Split('\n'))
            {
                if (line.Contains("STATE"))
                {
                    string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    return words[words.Length - 1];
                }
            }

            return "";
        }

        private void RunScOrThrow(string arguments)
        {
            string output;
            int exitCode = RunSc(arguments, out output);
            if (exitCode != 0)
            {
                throw new ApplicationException(String.Format(
                    "sc {0} failed with exit code {1}: {2}", arguments, exitCode, output.Trim()));
            }
        }

        /// <summary>
        /// Runs sc.exe with the arguments, like PatchEngine runs regsvr32.exe, and returns its exit
        /// code with its standard output.
        /// </summary>
        private static int RunSc(string arguments, out string output)
        {
            using (Process proc = new Process())
            {
                proc.StartInfo.FileName = "sc.exe";
                proc.StartInfo.Arguments = arguments;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.Start();
                // Read before waiting so a full output pipe cannot block the child.
                output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                return proc.ExitCode;
            }
        }
    }
}
