using System.ComponentModel;
using System.Net;
using System.Threading;

namespace Landeno.Net
{
    /// <summary>
    /// A downloader over <see cref="WebClient"/>. Its requests share the connections to a host, so
    /// concurrent requests queue; <see cref="NetDownloaderType.Default"/> does not.
    /// </summary>
    public class WebClientDownloader : NetDownloader
    {
        public override DownloadCompletedEventArgs Download(string url, string fileName, object optional)
        {
            using (WebClient client = new WebClient())
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                AsyncCompletedEventArgs completed = null;
                client.DownloadProgressChanged += (sender, e) => OnProgressChanged(e.BytesReceived, e.TotalBytesToReceive, optional);
                client.DownloadFileCompleted += (sender, e) =>
                {
                    completed = e;
                    done.Set();
                };
                // WebClient posts its events to the caller's synchronization context, by default the
                // thread pool, which can deliver them out of order and after completion; an inline
                // context raises them in order on the download's own thread.
                SynchronizationContext callerContext = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(new InlineContext());
                try
                {
                    client.DownloadFileAsync(new System.Uri(url), fileName, optional);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(callerContext);
                }
                done.WaitOne();
                return new DownloadCompletedEventArgs(completed, optional);
            }
        }

        private sealed class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state) => callback(state);
        }
    }
}
