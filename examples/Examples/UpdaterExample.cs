using System;
using System.Windows.Threading;
using Landeno.Catalogues.Updater;

namespace Examples
{
    /// <summary>
    /// The host's part for <see cref="Updater"/>: <c>updater &lt;manufacturer&gt; &lt;database file&gt; &lt;language id&gt;</c>
    /// creates it, runs the dispatcher and starts the updater when an update is available. The
    /// update address is the appSettings entry CatalogueUpdateAddress in Examples.exe.config.
    /// </summary>
    internal static class UpdaterExample
    {
        public static int Run(string[] args)
        {
            var updater = new Updater(args[0], args[1], int.Parse(args[2]));
            updater.UpdateAvailable += () =>
            {
                Console.WriteLine("Update available: starting the updater.");
                updater.StartUpdater();
                Dispatcher.CurrentDispatcher.InvokeShutdown();
            };
            // Updater checks at once and then every minute; the example stops after 90 seconds.
            var stop = new DispatcherTimer { Interval = TimeSpan.FromSeconds(90) };
            stop.Tick += (sender, e) =>
            {
                Console.WriteLine("No update available.");
                updater.CloseUpdater();
                Dispatcher.CurrentDispatcher.InvokeShutdown();
            };
            stop.Start();
            Dispatcher.Run();
            return 0;
        }
    }
}
