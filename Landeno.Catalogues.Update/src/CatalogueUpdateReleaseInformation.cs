using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// A release of the catalogue program, as the update information file tells it.
    /// </summary>
    public class CatalogueUpdateReleaseInformation
    {
        private CatalogueUpdateReleaseInformation(string version, string downloadUrl)
        {
            Version = version;
            DownloadUrl = downloadUrl;
            FileName = Path.GetFileName(new Uri(downloadUrl).LocalPath);
        }

        public string Version { get; }

        /// <summary>The address of the setup.</summary>
        public string DownloadUrl { get; }

        /// <summary>The file name of the setup.</summary>
        public string FileName { get; }

        /// <summary>
        /// Reads an update information file: its first line is the version (e.g. 2.1.0), its
        /// second the setup's address, absolute or relative to <paramref name="informationUrl"/>.
        /// </summary>
        public static CatalogueUpdateReleaseInformation Parse(string text, string informationUrl)
        {
            string[] lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return new CatalogueUpdateReleaseInformation(lines[0].Trim(), new Uri(new Uri(informationUrl), lines[1].Trim()).AbsoluteUri);
        }

        /// <summary>
        /// True when this release's version is higher than <paramref name="version"/>; a version
        /// that can't be read counts as 0.0.0.0.
        /// </summary>
        public bool IsNewerThan(string version) => ToVersion(Version) > ToVersion(version);

        private static Version ToVersion(string text)
        {
            // Only the leading numbers count ("1.0.0+a1b2c3" is 1.0.0), and missing parts are 0, so
            // 2.0 and 2.0.0.0 are the same version.
            int[] parts = Regex.Match(text ?? string.Empty, @"^\d+(\.\d+){0,3}").Value
                .Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).Concat(new int[4]).ToArray();
            return new Version(parts[0], parts[1], parts[2], parts[3]);
        }
    }
}
