using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Landeno.Net;
using Landeno.WindowsProcessing;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// What both update managers share: the run on a worker thread, its ending, questions to the
    /// user, downloads with retries, and closing and starting the catalogue program. The events
    /// are raised on the worker thread, which waits for their handlers.
    /// </summary>
    public abstract class CatalogueUpdateManager
    {
        private volatile bool _cancelled;

        protected CatalogueUpdateManager(CatalogueExecutableInformation catalogueExecutable, string updateLocation)
        {
            CatalogueExecutable = catalogueExecutable;
            UpdateLocation = updateLocation;
        }

        /// <summary>The downloader class; <see cref="NetDownloaderType.Default"/> when not set.</summary>
        public Type DownloaderType { get; set; }

        public CatalogueExecutableInformation CatalogueExecutable { get; }

        /// <summary>The folder the updates are downloaded to.</summary>
        protected string UpdateLocation { get; }

        public event EventHandler Starting;
        public event EventHandler<FinishEventArgs> Finished;
        public event EventHandler<AbortEventArgs> Aborted;
        public event EventHandler<ErrorEventArgs> Error;
        public event EventHandler<CatalogueEventArgs> CatalogueClosing;
        public event EventHandler<CatalogueEventArgs> CatalogueClosed;
        public event EventHandler<CatalogueEventArgs> CatalogueStarting;
        public event EventHandler<CatalogueEventArgs> CatalogueStarted;

        /// <summary>
        /// Starts the update on a worker thread and returns. It ends with <see cref="Finished"/>, or
        /// with <see cref="Error"/> and <see cref="Aborted"/>.
        /// </summary>
        public void StartUpdate()
        {
            _cancelled = false;
            new Thread(Run) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops the update at the next step; called from a question's handler, it answers no.
        /// </summary>
        public void Cancel() => _cancelled = true;

        /// <summary>Runs the update and tells how it finished.</summary>
        protected abstract FinishEventArgs Update();

        protected static FinishEventArgs Cancelled => new FinishEventArgs("Update cancelled.", FinishStatus.Cancelled);

        /// <summary>Asks the user; true when the update goes on.</summary>
        protected bool Request(EventHandler<RequestEventArgs> request, object optional)
        {
            request?.Invoke(this, new RequestEventArgs(optional));
            return !_cancelled;
        }

        /// <summary>
        /// Downloads <paramref name="url"/> into <paramref name="fileName"/>, trying up to
        /// <paramref name="maxRetries"/> more times on failure; hands the last attempt's end to
        /// <paramref name="finished"/> and throws when it failed.
        /// </summary>
        protected void Download(string url, string fileName, object optional, int maxRetries,
            EventHandler<NetDownloaderProgressEventArgs> progressChanged, Action<DownloadCompletedEventArgs> finished)
        {
            NetDownloader downloader = (NetDownloader)Activator.CreateInstance(DownloaderType ?? NetDownloaderType.Default);
            downloader.ProgressChanged += (sender, e) => progressChanged?.Invoke(this, e);
            DownloadCompletedEventArgs completed;
            int attempt = 0;
            do
                completed = downloader.Download(url, fileName, optional);
            while (completed.DownloadCompletedArgs.Error != null && attempt++ < maxRetries);
            finished(completed);
            if (completed.DownloadCompletedArgs.Error != null)
                throw new IOException("Unable to download " + url + ": " + completed.DownloadCompletedArgs.Error.Message, completed.DownloadCompletedArgs.Error);
        }

        /// <summary>Downloads a text file through a temporary file and returns its text.</summary>
        protected string DownloadText(string url, int maxRetries,
            EventHandler<NetDownloaderProgressEventArgs> progressChanged, Action<DownloadCompletedEventArgs> finished)
        {
            string fileName = Path.GetTempFileName();
            try
            {
                Download(url, fileName, null, maxRetries, progressChanged, finished);
                return File.ReadAllText(fileName);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        protected void CloseCatalogue()
        {
            CatalogueClosing?.Invoke(this, new CatalogueEventArgs("Closing the catalogue program..."));
            Processing.CloseProcesses(Path.GetFileNameWithoutExtension(CatalogueExecutable.ExecutableFileName));
            CatalogueClosed?.Invoke(this, new CatalogueEventArgs("Catalogue program closed."));
        }

        protected void StartCatalogue()
        {
            CatalogueStarting?.Invoke(this, new CatalogueEventArgs("Starting the catalogue program..."));
            Processing.StartProcess(CatalogueExecutable.ExecutableFileName, ProcessWindowStyle.Normal, CatalogueExecutable.StartupArguments, false);
            CatalogueStarted?.Invoke(this, new CatalogueEventArgs("Catalogue program started."));
        }

        private void Run()
        {
            try
            {
                Starting?.Invoke(this, EventArgs.Empty);
                Finished?.Invoke(this, Update());
            }
            catch (Exception ex)
            {
                Error?.Invoke(this, new ErrorEventArgs(ex.Message, ex));
                Aborted?.Invoke(this, new AbortEventArgs(ex.Message));
            }
        }
    }
}
