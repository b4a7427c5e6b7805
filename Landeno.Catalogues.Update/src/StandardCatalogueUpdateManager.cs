using System;
using System.Diagnostics;
using System.IO;
using Landeno.Net;
using Landeno.WindowsProcessing;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// Updates the catalogue program: when the update information names a newer version than the
    /// program's own, downloads its setup, closes the program, runs the setup and starts the
    /// program again.
    /// </summary>
    public class StandardCatalogueUpdateManager : CatalogueUpdateManager
    {
        /// <summary>How many more times a failed setup download is tried.</summary>
        private const int DownloadRetries = 3;

        private readonly string _updateInformationUrl;

        public StandardCatalogueUpdateManager(string updateInformationUrl, CatalogueExecutableInformation catalogueExecutable, string updateLocation)
            : base(catalogueExecutable, updateLocation)
        {
            _updateInformationUrl = updateInformationUrl;
        }

        /// <summary>The folder the setup is downloaded to.</summary>
        public string CatalogueUpdatePath => UpdateLocation;

        /// <summary>Asks whether to download the new version; Optional is the release.</summary>
        public event EventHandler<RequestEventArgs> DownloadRequest;
        public event EventHandler<NetDownloaderProgressEventArgs> DownloadProgressChanged;
        public event EventHandler<DownloadCompletedEventArgs> DownloadFinished;
        /// <summary>Asks whether to install the downloaded setup; Optional is the release.</summary>
        public event EventHandler<RequestEventArgs> CatalogueUpdateRequest;
        public event EventHandler<SetupEventArgs> CatalogueSetupStarting;
        public event EventHandler<SetupEventArgs> CatalogueSetupProgress;
        public event EventHandler<SetupEventArgs> CatalogueSetupFinished;

        protected override FinishEventArgs Update()
        {
            CatalogueUpdateReleaseInformation release = CatalogueUpdateReleaseInformation.Parse(
                DownloadText(_updateInformationUrl, DownloadRetries, null, completed => { }), _updateInformationUrl);
            if (!release.IsNewerThan(CatalogueExecutable.Version))
                return new FinishEventArgs("The catalogue program is up to date.", FinishStatus.Completed);
            if (!Request(DownloadRequest, release))
                return Cancelled;

            Directory.CreateDirectory(CatalogueUpdatePath);
            string setupFileName = Path.Combine(CatalogueUpdatePath, release.FileName);
            Download(release.DownloadUrl, setupFileName, release, DownloadRetries, DownloadProgressChanged,
                completed => DownloadFinished?.Invoke(this, completed));
            if (!Request(CatalogueUpdateRequest, release))
                return Cancelled;

            CloseCatalogue();
            CatalogueSetupStarting?.Invoke(this, new SetupEventArgs("Running " + release.FileName + "..."));
            CatalogueSetupProgress?.Invoke(this, new SetupEventArgs("Waiting for the setup to finish..."));
            Processing.StartProcess(setupFileName, ProcessWindowStyle.Normal, string.Empty, true);
            CatalogueSetupFinished?.Invoke(this, new SetupEventArgs("Setup finished."));
            StartCatalogue();
            return new FinishEventArgs("Catalogue program updated to version " + release.Version + ".", FinishStatus.Completed);
        }
    }
}
