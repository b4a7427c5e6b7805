using System;
using System.ComponentModel;

namespace Landeno.Net
{
    /// <summary>
    /// The end of a download: <see cref="AsyncCompletedEventArgs.Error"/> holds what failed.
    /// </summary>
    public class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadCompletedEventArgs(AsyncCompletedEventArgs downloadCompletedArgs, object optional)
        {
            DownloadCompletedArgs = downloadCompletedArgs;
            Optional = optional;
        }

        public AsyncCompletedEventArgs DownloadCompletedArgs { get; }

        public object Optional { get; }
    }
}
