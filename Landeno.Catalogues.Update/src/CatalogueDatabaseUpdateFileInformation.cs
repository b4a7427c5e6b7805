using System;
using System.Collections.Generic;
using System.Linq;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// An update file of the catalogue database: the database as of its timestamp.
    /// </summary>
    public class CatalogueDatabaseUpdateFileInformation
    {
        private CatalogueDatabaseUpdateFileInformation(long timestamp, string downloadUrl)
        {
            Timestamp = timestamp;
            DownloadUrl = downloadUrl;
        }

        public long Timestamp { get; }

        public string DownloadUrl { get; }

        /// <summary>Where the file is downloaded to.</summary>
        public string FileName { get; internal set; }

        /// <summary>
        /// Reads an update index file: a line per update file, its timestamp and its address
        /// (absolute or relative to <paramref name="indexUrl"/>) parted by white space.
        /// </summary>
        public static IList<CatalogueDatabaseUpdateFileInformation> ParseIndex(string text, string indexUrl)
        {
            return text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries))
                .Where(fields => fields.Length == 2)
                .Select(fields => new CatalogueDatabaseUpdateFileInformation(long.Parse(fields[0]), new Uri(new Uri(indexUrl), fields[1].Trim()).AbsoluteUri))
                .ToList();
        }
    }
}
