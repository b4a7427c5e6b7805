using System;
using System.Configuration;
using System.Windows.Threading;
using Landeno.Catalogues.UpdateDetection;

namespace Landeno.Catalogues.Updater
{
    /// <summary>
    /// Created by a host application: checks for updates now and every minute, raises
    /// <see cref="UpdateAvailable"/> when there is one, and starts the updater.
    /// </summary>
    public partial class Updater
    {
        /// <summary>
        /// The address of the update files, the host's appSettings entry "CatalogueUpdateAddress";
        /// http://catalogue-updates.example/ when it has none.
        /// </summary>
        private static string UpdateAddress => ConfigurationManager.AppSettings["CatalogueUpdateAddress"] ?? "http://catalogue-updates.example/";

        private string CatalogueUpdateInformationUrl => UpdateAddress + _manufName + "/CatalogueUpdateInformation.bin";

        private string CatalogueDatabaseUpdateIndexUrl => UpdateAddress + _manufName + "/CatalogueDatabaseUpdateIndex.bin";

        /// <summary>
        /// Starts a check in the background; its result comes back on this thread's dispatcher.
        /// </summary>
        void CheckForUpdates(object sender, EventArgs e)
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            _updateDetector = new UpdateDetector(CatalogueUpdateInformationUrl, CatalogueDatabaseUpdateIndexUrl,
                _productversion, UpdaterForm.GetDatabaseTimestamp(_databasePath));
            _updateDetector.CheckForUpdates(updateAvailable =>
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => OnUpdateAvailable(updateAvailable))));
        }
    }
}
