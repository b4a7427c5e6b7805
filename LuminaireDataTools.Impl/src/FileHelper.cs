/*
 * Classifies a path as a ULD product, an Eulumdat file, an IES file or none of them, and picks web
 * and FTP URLs out of other text. File checks run in order: existence, then the product factory's
 * ULD test, then the suite's content detector on the file's bytes. A file the ULD reader accepts
 * is therefore never examined as photometry.
 */
using System;
using System.IO;
using Landeno.PhotometrySuite.Import.Public;
using LuminaireDataTools.Abstracts;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Tells product and photometry files apart, and URLs from file paths.
    /// </summary>
    public sealed class FileHelper : IFileHelper
    {
        private readonly IPhotometrySuiteFactory _photometrySuiteFactory;
        private readonly IProductFactory _productFactory;
        private static IFileHelper _defaultInstance;
        public static IFileHelper DefaultInstance =>
            _defaultInstance ?? (_defaultInstance = new FileHelper(PhotometrySuiteFactory.DefaultInstance, ProductFactory.DefaultInstance));

        public FileHelper(IPhotometrySuiteFactory photometrySuiteFactory, IProductFactory productFactory)
        {
            _photometrySuiteFactory = photometrySuiteFactory;
            _productFactory = productFactory;
        }

        public FileType GetFileType(string file)
        {
            if (!File.Exists(file))
            {
                return FileType.None;
            }

            if (_productFactory.IsUldReadable(file))
            {
                return FileType.Uld;
            }

            // The whole file is read into memory, and detection goes by content, not by extension.
            switch (_photometrySuiteFactory.CreateFileTypeDetector().Detect(File.ReadAllBytes(file)))
            {
                case PhotometryFileType.Ldt:
                    return FileType.Ldt;
                case PhotometryFileType.Ies:
                    return FileType.Ies;
                default:
                    return FileType.None;
            }
        }

        public bool TryGetUrl(string text, out string url)
        {
            // Absolute paths are file URIs on Unix, so only web schemes count.
            if (Uri.TryCreate(text, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp))
            {
                // AbsoluteUri gives the normalized form, so an upper-case scheme comes back
                // lower-case.
                url = uri.AbsoluteUri;
                return true;
            }

            // url is null on every false result.
            url = null;
            return false;
        }
    }
}
