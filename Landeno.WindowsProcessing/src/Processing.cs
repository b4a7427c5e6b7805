using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Landeno.WindowsProcessing
{
    /// <summary>
    /// Finds, starts and closes processes.
    /// </summary>
    public static class Processing
    {
        /// <summary>
        /// True when another copy of the running program is running.
        /// </summary>
        public static bool IsProcessRunning()
        {
            // The list holds the running program itself too.
            return GetProcesses(Process.GetCurrentProcess().ProcessName).Count() > 1;
        }

        /// <summary>
        /// Starts <paramref name="fileName"/> with <paramref name="arguments"/>; with
        /// <paramref name="waitForExit"/> returns only when it has ended.
        /// </summary>
        public static void StartProcess(string fileName, ProcessWindowStyle windowStyle, string arguments, bool waitForExit)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments)
            {
                WindowStyle = windowStyle,
                WorkingDirectory = Path.GetDirectoryName(fileName)
            };
            using (Process process = Process.Start(startInfo))
            {
                if (waitForExit)
                    process.WaitForExit();
            }
        }

        /// <summary>
        /// Closes every process of the program named <paramref name="processName"/> (file name without
        /// extension): asks its main window to close, and ends it when it does not within 10 seconds.
        /// </summary>
        public static void CloseProcesses(string processName)
        {
            foreach (Process process in GetProcesses(processName).Where(p => p.Id != Process.GetCurrentProcess().Id))
            {
                if (!process.CloseMainWindow() || !process.WaitForExit(10000))
                    process.Kill();
                process.WaitForExit();
            }
        }

        private static IEnumerable<Process> GetProcesses(string processName)
        {
            return Process.GetProcesses().Where(p => ProgramNames(p).Contains(processName));
        }

        private static string[] ProgramNames(Process process)
        {
            try
            {
                if (process.ProcessName != "mono" && process.ProcessName != "mono-sgen")
                    return new[] { process.ProcessName };
                // Mono names every other managed process after the runtime (mono-sgen); the program
                // is the runtime's first argument in the process's command line.
                string[] commandLine = File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0');
                return new[] { process.ProcessName, commandLine.Length > 1 ? Path.GetFileNameWithoutExtension(commandLine[1]) : null };
            }
            catch (SystemException)
            {
                // The process has ended meanwhile.
                return new string[0];
            }
        }
    }
}
