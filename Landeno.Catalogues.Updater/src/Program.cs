/*
 * Starts the updater window only when Processing reports no other running instance. It reads an
 * optional error log path from the command line and sends unhandled UI-thread exceptions to that
 * log before ending the message loop.
 */
using System.Windows.Forms;
using System;
using Landeno.WindowsProcessing;
using System.Threading;

namespace Landeno.Catalogues.Updater
{
    public static class Program
    {
        private static string _errorLogFileName;

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            if (Processing.IsProcessRunning())
            {
                Application.Exit();
                return;
            }

            var args = Environment.GetCommandLineArgs();

            // Index 0 of GetCommandLineArgs is the executable path, so args[12] is the twelfth
            // argument after it; with fewer arguments nothing is logged.
            if (args.Length > 12)
            {
                _errorLogFileName = args[12];
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.ThreadException += Application_ThreadException;
            Application.Run(new UpdaterForm());
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (!string.IsNullOrEmpty(_errorLogFileName))
            {
                try
                {
                    TextFileUtilities.WriteToTextFile(_errorLogFileName, e.Exception.Message);
                }
                catch
                {
                    // ignored
                }
            }

            // Runs whether or not logging succeeded, ending the message loop started by
            // Application.Run.
            Application.ExitThread();
        }
    }
}
