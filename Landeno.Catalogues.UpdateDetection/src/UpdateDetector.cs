/*
 * Checks on a background thread whether the catalogue program or its database has an update, and
 * passes the answer to a callback. CheckForUpdates starts a thread that runs IsUpdateAvailable and
 * gives its result to the callback. AbortUpdateCheck aborts that thread through the shared _thread
 * field.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using Landeno.Catalogues.Update;

namespace Landeno.Catalogues.UpdateDetection
{
    /// <summary>
    /// Finds an update when the update information names a newer version than the product's, or
    /// the update index lists a file newer than the database's timestamp.
    /// </summary>
    public class UpdateDetector : IUpdateDetector
    {
        private readonly string _updateInformationUrl;
        private readonly string _databaseUpdateIndexUrl;
        private readonly string _productVersion;
        private readonly long _databaseTimestamp;
        private Thread _thread;

        /// <param name="databaseTimestamp">The database's timestamp; 0 when unknown.</param>
        public UpdateDetector(string updateInformationUrl, string databaseUpdateIndexUrl, string productVersion, long databaseTimestamp)
        {
            _updateInformationUrl = updateInformationUrl;
            _databaseUpdateIndexUrl = databaseUpdateIndexUrl;
            _productVersion = productVersion;
            _databaseTimestamp = databaseTimestamp;
        }

        public void CheckForUpdates(Action<bool?> reportUpdateAvailable)
        {
            // Being a background thread, it does not keep the process alive when the host exits.
            _thread = new Thread(() => reportUpdateAvailable(IsUpdateAvailable())) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>
        /// Each check replaces _thread, so only the latest check can be aborted; before any check
        /// this does nothing.
        /// </summary>
        public void AbortUpdateCheck() => _thread?.Abort();

        private bool? IsUpdateAvailable()
        {
            // The filter lets ThreadAbortException through, so an aborted check never reaches the
            // callback instead of reporting null.
            try
            {
                using (WebClient client = new WebClient())
                {
                    // Because of ||, the index is downloaded only when the program is not newer.
                    // With a database timestamp of 0, any listed file with a positive timestamp
                    // counts.
                    return CatalogueUpdateReleaseInformation.Parse(client.DownloadString(_updateInformationUrl), _updateInformationUrl).IsNewerThan(_productVersion)
                        || CatalogueDatabaseUpdateFileInformation.ParseIndex(client.DownloadString(_databaseUpdateIndexUrl), _databaseUpdateIndexUrl)
                            .Any(update => update.Timestamp > _databaseTimestamp);
                }
            }
            catch (Exception ex) when (!(ex is ThreadAbortException))
            {
                // Unreachable server or unreadable files.
                return null;
            }
        }
    }
}
