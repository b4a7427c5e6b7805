using System;

namespace Landeno.Net
{
    /// <summary>
    /// The downloader used when no other class is named.
    /// </summary>
    public static class NetDownloaderType
    {
        public static Type Default => typeof(StreamDownloader);
    }
}
