// Stand-in for ProcessHelper.ProcessHelper (ProcessHelper library): runs a program through
// System.Diagnostics.Process, feeding StandardInputFilePath to its standard input when set.
using System;
using System.Diagnostics;
using System.IO;

namespace ProcessHelper
{
    public class ProcessHelper
    {
        private readonly string fileName;
        private readonly string arguments;

        public ProcessHelper(string fileName, string arguments)
        {
            this.fileName = fileName;
            this.arguments = arguments;
        }

        public string StandardInputFilePath { get; set; }

        /// <summary>Starts the program.</summary>
        /// <param name="waitForExit">Wait until the program ends.</param>
        /// <param name="hideWindow">Start it without a window.</param>
        /// <param name="throwOnError">Throw when it ends with a non-zero exit code (only when waiting).</param>
        /// <param name="useShellExecute">Start it through the shell (no standard input redirection).</param>
        /// <returns>The exit code, or 0 when not waiting.</returns>
        public int StartProcess(bool waitForExit, bool hideWindow, bool throwOnError, bool useShellExecute)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                CreateNoWindow = hideWindow,
                UseShellExecute = useShellExecute,
                RedirectStandardInput = !useShellExecute && StandardInputFilePath != null
            };

            using (var process = Process.Start(startInfo))
            {
                if (startInfo.RedirectStandardInput)
                {
                    process.StandardInput.Write(File.ReadAllText(StandardInputFilePath));
                    process.StandardInput.Close();
                }

                if (!waitForExit)
                {
                    return 0;
                }

                process.WaitForExit();
                if (throwOnError && process.ExitCode != 0)
                {
                    throw new Exception(string.Format("{0} {1} exited with code {2}", fileName, arguments, process.ExitCode));
                }

                return process.ExitCode;
            }
        }
    }
}
