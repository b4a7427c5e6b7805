/*
 * Adds a PNG picture to a product and checks its reported size and its lookup by minimum size. It
 * also checks re-encoding into other image formats by their leading bytes.
 */
using System.IO;
using Landeno.Ralneren.UnifiedLuminaireData;
using M3DToolBoxLegacy.Impl.Exceptions;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace Program.Tests.UnifiedLuminaireData
{
    public class PictureTests
    {
        [Fact]
        public void AddedPicture_IsFoundByIndexAndSizeAndReencoded()
        {
            var file = Path.GetTempFileName();
            using (var image = new Image<Rgba32>(128, 64))
            {
                image.SaveAsPng(file);
            }
            var product = new ProductClass();
            product.AddPicture(file, 1);
            // The source file is deleted at once and the later calls still work, so the product
            // holds the picture data itself.
            File.Delete(file);

            Assert.Equal(128, product.get_PictureSize(0));
            // Asking for size 100 returns the 128 picture, while 200 exceeds every stored size and
            // throws.
            Assert.Equal(product.get_Picture(0), product.get_PictureFromSize(100));
            Assert.Throws<WrappedCOMException>(() => product.get_PictureFromSize(200));
            Assert.Equal("BM", Head((byte[])product.GetPictureAsSafearray(PictureFormat.PF_BMP, 0), 2));
            Assert.Equal("GIF", Head((byte[])product.GetPictureAsSafearray(PictureFormat.PF_GIF, 0), 3));
            // PNG data begins with one non-ASCII byte before "PNG", so that byte is skipped; JPEG
            // is checked by its FF D8 start marker.
            Assert.Equal("PNG", Head((byte[])product.GetPictureAsSafearray(PictureFormat.PF_PNG, 0), 4).Substring(1));
            var jpg = (byte[])product.GetPictureAsSafearray(PictureFormat.PF_JPG, 0);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpg[0], jpg[1] });
        }

        private static string Head(byte[] data, int count) => System.Text.Encoding.ASCII.GetString(data, 0, count);
    }
}
