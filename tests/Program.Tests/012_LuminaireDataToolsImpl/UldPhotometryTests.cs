using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Landeno.Ralneren.UnifiedLuminaireData;
using M3DToolBoxLegacy.Impl.Exceptions;
using Xunit;

namespace Program.Tests.LuminaireDataToolsImpl
{
    /// <summary>
    /// Photometry through the ULD model, as a host uses it.
    /// </summary>
    public class UldPhotometryTests
    {
        private static double Rad(double degrees) => degrees * Math.PI / 180;

        private static ILightEmittingObj3 LoadLeo(string file, out IProduct7 product)
        {
            product = new ProductClass();
            product.LoadFile(file);
            return (ILightEmittingObj3)((IDataItem7)product.get_DataItem(0)).get_LightEmittingObj(0);
        }

        [Fact]
        public void ProductFromLdt_HasItsPhotometry_InterpolatedWithTheSymmetryUnfolded()
        {
            var leo = LoadLeo(TestFiles.Path("sample.ldt"), out _);
            var photometry = (IPhotometricObj2)leo.PhotometricObj;

            Assert.Equal((int)LDTSymmetry.LDTSYM_C0C90, photometry.Symmetry);
            Assert.Equal(new[] { 0.0, 90 }, Enumerable.Range(0, photometry.NrCPlanes).Select(photometry.get_CPlane));
            Assert.Equal(7, photometry.NrGAngles);
            Assert.Equal(260, photometry.get_I2(1, 1));
            Assert.Equal(300, photometry.IMax);
            Assert.Equal(72.5, photometry.Eta);
            Assert.Equal(0.41, photometry.get_Drr(0));
            Assert.Equal(280, leo.get_I(Rad(180), Rad(30), LDTInterpolation.LDTINTERPOL_LINEAR), 6);
            Assert.Equal(270, photometry.get_I(Rad(315), Rad(30), 0), 6);
            Assert.Equal(248.75, photometry.get_I(0, Rad(45), 1), 6);
            // 300 cd/klm of 4000 lm seen on the 560 x 260 mm luminous area.
            Assert.Equal(1200 / 0.1456, photometry.get_Luminance(0, 0, 0), 6);
        }

        [Fact]
        public void ProductFromIes_IsRotationallySymmetric()
        {
            var leo = LoadLeo(TestFiles.Path("sample.ies"), out var product);

            Assert.Equal("Test Company", product.Manufacturer);
            Assert.Equal(LDTSymmetry.LDTSYM_ROTSYM, leo.Symmetry);
            Assert.Equal(300, leo.get_I(Rad(123), Rad(22.5), LDTInterpolation.LDTINTERPOL_LINEAR), 6);
            Assert.Equal(2000, leo.get_LampData(0).TotalFlux);
        }

        [Fact]
        public void SavedLdt_ReadsBackWithTheSameValues()
        {
            var leo = LoadLeo(TestFiles.Path("sample.ldt"), out _);
            var file = Path.GetTempFileName();
            try
            {
                leo.SaveFile(file, 0);
                var again = LoadLeo(file, out _);

                var before = (IPhotometricObj2)leo.PhotometricObj;
                var after = (IPhotometricObj2)again.PhotometricObj;
                Assert.Equal(before.Symmetry, after.Symmetry);
                Assert.Equal(Enumerable.Range(0, before.NrCPlanes).Select(before.get_CPlane), Enumerable.Range(0, after.NrCPlanes).Select(after.get_CPlane));
                Assert.Equal(Enumerable.Range(0, before.NrGAngles).Select(before.get_GAngle), Enumerable.Range(0, after.NrGAngles).Select(after.get_GAngle));
                Assert.Equal(Enumerable.Range(0, 14).Select(i => before.get_I2(i / 7, i % 7)), Enumerable.Range(0, 14).Select(i => after.get_I2(i / 7, i % 7)));
                Assert.Equal(Enumerable.Range(0, 10).Select(before.get_Drr), Enumerable.Range(0, 10).Select(after.get_Drr));
                Assert.Equal(before.Eta, after.Eta);
                Assert.Equal(before.EtaB, after.EtaB);
                Assert.Equal(leo.LumLength, again.LumLength);
                Assert.Equal(leo.get_LampData(0).TotalFlux, again.get_LampData(0).TotalFlux);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PolarDiagram_IsAPngOfTheSizeAsked()
        {
            var leo = LoadLeo(TestFiles.Path("sample.ldt"), out _);

            using (var image = Image.FromStream(new MemoryStream(leo.GetLVKPictureAsSafearray(PictureFormat.PF_PNG, 120))))
            {
                Assert.Equal(ImageFormat.Png, image.RawFormat);
                Assert.Equal(new Size(120, 120), image.Size);
            }
        }

        [Fact]
        public void PictureFromUrl_IsDownloaded()
        {
            byte[] png;
            using (var bitmap = new Bitmap(16, 8))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }

                    var header = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: image/png\r\nContent-Length: {png.Length}\r\nConnection: close\r\n\r\n");
                    stream.Write(header, 0, header.Length);
                    stream.Write(png, 0, png.Length);
                }
            });
            try
            {
                IProduct7 product = new ProductClass();
                product.AddPicture($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/picture.png", 1);
                server.Wait(5000);

                Assert.Equal(1, product.NrPictures);
                Assert.Equal(16, product.get_PictureSize(0));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void FileOfUnknownType_IsRefused()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "no luminaire here");
                var error = Assert.Throws<WrappedCOMException>(() => new ProductClass().LoadFile(file));
                Assert.Equal("Unknown file type", error.Message);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void BrokenLdt_IsNotParsable()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllLines(file, File.ReadAllLines(TestFiles.Path("sample.ldt")).Take(50));
                var error = Assert.Throws<WrappedCOMException>(() => new ProductClass().LoadFile(file));
                Assert.Equal("Photometry is not parsable", error.Message);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
