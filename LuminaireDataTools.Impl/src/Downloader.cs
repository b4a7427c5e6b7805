using System.Net;
using LuminaireDataTools.Abstracts;

namespace LuminaireDataTools.Impl
{
    public sealed class Downloader : IDownloader
    {
        private static IDownloader _defaultInstance;
        public static IDownloader DefaultInstance => _defaultInstance ?? (_defaultInstance = new Downloader());

        /// <summary>
        /// The content at the URL; a failed request throws <see cref="WebException"/>.
        /// </summary>
        public byte[] Download(string url)
        {
            using (var client = new WebClient())
            {
                return client.DownloadData(url);
            }
        }
    }
}
