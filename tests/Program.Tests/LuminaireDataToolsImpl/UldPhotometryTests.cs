/*
 * Loads LDT and IES files through the ULD product classes and checks the photometry they expose.
 * The checks cover symmetry, planes and angles, interpolated intensity, luminance, shape, saving
 * and reloading, polar diagrams, pictures fetched by URL and a truncated file. LoadLeo is the
 * common path: it loads a file into a new product and returns the first light-emitting object of
 * the first data item. The double overload of Assert.Equal with a trailing 6 compares to six
 * decimal places.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Landeno.Ralneren.UnifiedLuminaireData;
using M3DToolBoxLegacy.Impl.Exceptions;
using Program.Tests.CataloguesUpdater;
using Xunit;

namespace Program.Tests.LuminaireDataToolsImpl
{
    /// <summary>
    /// Photometry through the ULD model, as a host uses it.
    /// </summary>
    public class UldPhotometryTests
    {
        /// <summary>
        /// The interfaces take angles in radians, while the tests write them in degrees.
        /// </summary>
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
            // With C0-C90 symmetry, only the planes 0 and 90 are stored.
            Assert.Equal(new[] { 0.0, 90 }, Enumerable.Range(0, photometry.NrCPlanes).Select(photometry.get_CPlane));
            Assert.Equal(7, photometry.NrGAngles);
            // get_GAngles writes a pointer to its angle array into this slot. The pointer is read,
            // the array is copied into managed memory, and the slot is freed. The copy must equal
            // the angles read one by one.
            var slot = Marshal.AllocHGlobal(IntPtr.Size);
            photometry.get_GAngles(out int nrGAngles, slot);
            var gAngles = new double[nrGAngles];
            Marshal.Copy(Marshal.ReadIntPtr(slot), gAngles, 0, nrGAngles);
            Marshal.FreeHGlobal(slot);
            Assert.Equal(Enumerable.Range(0, 7).Select(photometry.get_GAngle), gAngles);
            Assert.Equal(260, photometry.get_I2(1, 1));
            Assert.Equal(300, photometry.IMax);
            Assert.Equal(72.5, photometry.Eta);
            Assert.Equal(0.41, photometry.get_Drr(0));
            // C180 and C315 are not stored planes, so these values come from the stored planes
            // unfolded through the symmetry and then interpolated.
            Assert.Equal(280, leo.get_I(Rad(180), Rad(30), LDTInterpolation.LDTINTERPOL_LINEAR), 6);
            Assert.Equal(270, photometry.get_I(Rad(315), Rad(30), 0), 6);
            Assert.Equal(248.75, photometry.get_I(0, Rad(45), 1), 6);
            // 300 cd/klm of 4000 lm seen on the 560 x 260 mm luminous area.
            Assert.Equal(1200 / 0.1456, photometry.get_Luminance(0, 0, 0), 6);
        }

        [Fact]
        public void ProductFromIes_IsRotationallySymmetric()
        {
            // The IES data is rotationally symmetric, so the intensity is the same at any C angle,
            // such as 123 degrees here.
            var leo = LoadLeo(TestFiles.Path("sample.ies"), out var product);

            Assert.Equal("Test Company", product.Manufacturer);
            Assert.Equal(LDTSymmetry.LDTSYM_ROTSYM, leo.Symmetry);
            Assert.Equal(300, leo.get_I(Rad(123), Rad(22.5), LDTInterpolation.LDTINTERPOL_LINEAR), 6);
            Assert.Equal(2000, leo.get_LampData(0).TotalFlux);
            // LumWidth reads 200, the file's 0.2 given in millimetres.
            Assert.Equal(200, leo.LumWidth, 6);
        }

        [Fact]
        public void ProductFromRoundIes_IsADiscOfItsDiameter()
        {
            var file = Path.GetTempFileName() + ".ies";
            // Negating the two 0.2 dimensions marks the opening as round, so the shape becomes a
            // circle whose diameter is reported as LumLength.
            File.WriteAllText(file, File.ReadAllText(TestFiles.Path("sample.ies")).Replace("0.2 0.2", "-0.2 -0.2"));
            try
            {
                var leo = LoadLeo(file, out _);

                Assert.Equal((int)ShapeCode2D.SC2_CIRCLE, leo.Shape2D);
                Assert.Equal(200, leo.LumLength, 6);
                // 640 cd seen on a disc of 200 mm.
                Assert.Equal(640 / (Math.PI * 0.01), ((IPhotometricObj2)leo.PhotometricObj).get_Luminance(0, 0, 0), 6);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SavedLdt_ReadsBackWithTheSameValues()
        {
            var leo = LoadLeo(TestFiles.Path("sample.ldt"), out _);
            var file = Path.GetTempFileName();
            try
            {
                leo.SaveFile(file, 0);
                // The object is saved, loaded again, and both must give the same joined text of
                // values, so one assertion covers every field.
                Assert.Equal(Values(leo), Values(LoadLeo(file, out _)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>Symmetry, Eta, EtaB, length, flux, C planes, gamma angles, intensities and direct ratios.</summary>
        private static string Values(ILightEmittingObj3 leo)
        {
            // Intensities are read plane by plane: index i gives plane i / n and angle i % n. With
            // n = 7, index 9 is plane 1, angle 2.
            var p = (IPhotometricObj2)leo.PhotometricObj;
            var n = p.NrGAngles;
            return string.Join(" ", new[] { p.Symmetry, p.Eta, p.EtaB, leo.LumLength, leo.get_LampData(0).TotalFlux }
                .Concat(Enumerable.Range(0, p.NrCPlanes).Select(p.get_CPlane))
                .Concat(Enumerable.Range(0, n).Select(p.get_GAngle))
                .Concat(Enumerable.Range(0, p.NrCPlanes * n).Select(i => p.get_I2(i / n, i % n)))
                .Concat(Enumerable.Range(0, 10).Select(p.get_Drr)));
        }

        [Fact]
        public void PolarDiagram_IsAPngOfTheSizeAsked()
        {
            var leo = LoadLeo(TestFiles.Path("sample.ldt"), out _);

            // The picture comes back as bytes that must decode as a PNG of 120 by 120 pixels when
            // size 120 is asked for.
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

            // The bitmap is served by the local server, so adding it by URL makes the product
            // download it. The expected size 16 is the bitmap's width.
            using (var server = new LocalHttpServer(new Dictionary<string, byte[]> { ["picture.png"] = png }))
            {
                IProduct7 product = new ProductClass();
                product.AddPicture(server.BaseUrl + "picture.png", 1);

                Assert.Equal(16, product.get_PictureSize(0));
            }
        }

        [Fact]
        public void BrokenLdt_IsNotParsable()
        {
            var file = Path.GetTempFileName();
            try
            {
                // Keeping only the first 50 lines cuts the file short. Loading must then throw
                // WrappedCOMException with the message "Photometry is not parsable".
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
