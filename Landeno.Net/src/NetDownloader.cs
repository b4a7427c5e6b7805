using System;

namespace Landeno.Net
{
    /// <summary>
    /// Downloads a file from a URL, reporting its progress.
    /// </summary>
    public abstract class NetDownloader
    {
        public event EventHandler<NetDownloaderProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Downloads <paramref name="url"/> into <paramref name="fileName"/> and returns when done;
        /// <paramref name="optional"/> is handed on in the events.
        /// </summary>
        public abstract DownloadCompletedEventArgs Download(string url, string fileName, object optional);

        protected void OnProgressChanged(long bytesReceived, long totalBytesToReceive, object optional)
        {
            ProgressChanged?.Invoke(this, new NetDownloaderProgressEventArgs(bytesReceived, totalBytesToReceive, optional));
        }
    }
}
