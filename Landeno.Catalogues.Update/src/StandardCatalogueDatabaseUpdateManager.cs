using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landeno.Net;
using Landeno.WindowsProcessing;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// Updates the catalogue database: downloads the update files that the index lists newer than
    /// the database, closes the catalogue program and Ralneren, backs the database file up and
    /// puts the newest update file in its place.
    /// </summary>
    public class StandardCatalogueDatabaseUpdateManager : CatalogueUpdateManager
    {
        /// <summary>The process name of the design application that holds the database open.</summary>
        private const string RalnerenProcessName = "Ralneren";

        private readonly string _updateIndexUrl;
        private readonly string _databaseFileName;
        private readonly long _databaseTimestamp;
        private IList<CatalogueDatabaseUpdateFileInformation> _updates = new List<CatalogueDatabaseUpdateFileInformation>();

        /// <param name="databaseTimestamp">The database's timestamp; 0 when unknown.</param>
        public StandardCatalogueDatabaseUpdateManager(string updateIndexUrl, CatalogueExecutableInformation catalogueExecutable,
            string updateLocation, string databaseFileName, long databaseTimestamp)
            : base(catalogueExecutable, updateLocation)
        {
            _updateIndexUrl = updateIndexUrl;
            _databaseFileName = databaseFileName;
            _databaseTimestamp = databaseTimestamp;
        }

        /// <summary>How many more times a failed download is tried.</summary>
        public int MaxRetries { get; set; }

        /// <summary>Delete the database backup after the update.</summary>
        public bool DeleteBackups { get; set; }

        /// <summary>Delete the downloaded update files after the update.</summary>
        public bool DeleteDownloadeds { get; set; }

        /// <summary>Start the catalogue program after the update.</summary>
        public bool IsCatalogueRestartRequired { get; set; }

        public event EventHandler<NetDownloaderProgressEventArgs> DownloadIndexInfoFileProgressChanged;
        public event EventHandler<DownloadUpdateIndexFileCompletedEventArgs> DownloadIndexInfoFileFinished;
        public event EventHandler<ReportRelevantUpdateEventArgs> ReportRelevantUpdate;
        /// <summary>Asks whether to download the update files; Optional is their list.</summary>
        public event EventHandler<RequestEventArgs> DownloadRelevantUpdateRequest;
        public event EventHandler DownloadRelevantUpdateStarting;
        /// <summary>Optional is the <see cref="CatalogueDatabaseUpdateFileInformation"/> downloading.</summary>
        public event EventHandler<NetDownloaderProgressEventArgs> DownloadRelevantUpdateFileProgressChanged;
        public event EventHandler<DownloadUpdateFileCompletedEventArgs> DownloadRelevantUpdateFileFinished;
        /// <summary>Asks whether to update the database now; Optional is the list of update files.</summary>
        public event EventHandler<RequestEventArgs> CatalogueDatabaseUpdateRequest;
        /// <summary>Asks the user to close Ralneren.</summary>
        public event EventHandler<RequestEventArgs> RalnerenClosingRequest;
        public event EventHandler<CatalogueEventArgs> RalnerenClosing;
        public event EventHandler<CatalogueEventArgs> CatalogueDatabaseUpdateStarting;

        /// <summary>Deletes the downloaded update files.</summary>
        public void CleanUp()
        {
            foreach (CatalogueDatabaseUpdateFileInformation update in _updates.Where(u => File.Exists(u.FileName)))
                File.Delete(update.FileName);
        }

        protected override FinishEventArgs Update()
        {
            _updates = CatalogueDatabaseUpdateFileInformation.ParseIndex(
                    DownloadText(_updateIndexUrl, MaxRetries, DownloadIndexInfoFileProgressChanged,
                        completed => DownloadIndexInfoFileFinished?.Invoke(this, new DownloadUpdateIndexFileCompletedEventArgs())),
                    _updateIndexUrl)
                .Where(u => u.Timestamp > _databaseTimestamp).OrderBy(u => u.Timestamp).ToList();
            if (_updates.Count == 0)
                return new FinishEventArgs("The catalogue database is up to date.", FinishStatus.Completed);
            ReportRelevantUpdate?.Invoke(this, new ReportRelevantUpdateEventArgs(_updates));
            if (!Request(DownloadRelevantUpdateRequest, _updates))
                return Cancelled;

            DownloadRelevantUpdateStarting?.Invoke(this, EventArgs.Empty);
            Directory.CreateDirectory(UpdateLocation);
            foreach (CatalogueDatabaseUpdateFileInformation update in _updates)
            {
                update.FileName = Path.Combine(UpdateLocation, Path.GetFileName(new Uri(update.DownloadUrl).LocalPath));
                Download(update.DownloadUrl, update.FileName, update, MaxRetries, DownloadRelevantUpdateFileProgressChanged,
                    completed => DownloadRelevantUpdateFileFinished?.Invoke(this, new DownloadUpdateFileCompletedEventArgs()));
            }
            if (!Request(CatalogueDatabaseUpdateRequest, _updates))
                return Cancelled;

            if (!Request(RalnerenClosingRequest, null))
                return Cancelled;
            CloseCatalogue();
            RalnerenClosing?.Invoke(this, new CatalogueEventArgs("Closing Ralneren..."));
            Processing.CloseProcesses(RalnerenProcessName);

            // Each update file is the whole database as of its timestamp, so the newest one is put
            // in place of the database file, after a backup beside it.
            CatalogueDatabaseUpdateStarting?.Invoke(this, new CatalogueEventArgs("Updating the catalogue database..."));
            string backupFileName = _databaseFileName + ".bak";
            File.Copy(_databaseFileName, backupFileName, true);
            File.Copy(_updates.Last().FileName, _databaseFileName, true);
            if (DeleteBackups)
                File.Delete(backupFileName);
            if (DeleteDownloadeds)
                CleanUp();
            if (IsCatalogueRestartRequired)
                StartCatalogue();
            return new FinishEventArgs("Catalogue database updated to " + _updates.Last().Timestamp + ".", FinishStatus.Completed);
        }
    }
}
