using System;

namespace Landeno.Net
{
    /// <summary>
    /// How far a download has come.
    /// </summary>
    public class NetDownloaderProgressEventArgs : EventArgs
    {
        public NetDownloaderProgressEventArgs(long bytesReceived, long totalBytesToReceive, object optional)
        {
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
            Optional = optional;
        }

        public long BytesReceived { get; }

        /// <summary>The size of the file, or -1 when the server does not say it.</summary>
        public long TotalBytesToReceive { get; }

        /// <summary>The percentage received, 0 to 100; 0 while the size is unknown.</summary>
        public int ProgressPercentage => TotalBytesToReceive > 0 ? (int)Math.Min(100, BytesReceived * 100 / TotalBytesToReceive) : 0;

        public object Optional { get; }
    }
}
