using System.IO;
using System.Text;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Import.Public;
using LuminaireDataTools.Impl;
using Xunit;

namespace Program.Tests.LuminaireDataToolsImpl
{
    public class PhotometrySuiteFactoryTests
    {
        private readonly LuminaireDataTools.Abstracts.IPhotometrySuiteFactory _factory = PhotometrySuiteFactory.DefaultInstance;

        [Fact]
        public void Parser_ReadsIes_AsRelativeRotationallySymmetricPhotometry()
        {
            var data = _factory.CreatePhotometryParser(LorReturnMode.FromFile).Parse(TestFiles.Bytes("sample.ies"));
            var distribution = data.LightEmittingObject.LightDistribution;

            Assert.Equal("Test Downlight", data.LuminaireName);
            Assert.Equal(Symmetry.VerticalAxis, distribution.Symmetry);
            Assert.Equal(300, distribution.GetIntensity(123, 22.5, false)); // 600 cd per 2 klm
            Assert.Equal(200, data.LightEmittingObject.LuminousWidth, 9);
        }

        [Fact]
        public void Detector_TellsLdtIesAndOtherContentApart()
        {
            var detector = _factory.CreateFileTypeDetector();

            Assert.Equal(PhotometryFileType.Ldt, detector.Detect(TestFiles.Bytes("sample.ldt")));
            Assert.Equal(PhotometryFileType.Ies, detector.Detect(TestFiles.Bytes("sample.ies")));
            Assert.Equal(PhotometryFileType.Unknown, detector.Detect(Encoding.UTF8.GetBytes("<html>no photometry</html>")));
        }

        [Fact]
        public void Parser_RefusesZeroFlux_UnlessAllowed()
        {
            var zeroFlux = TestFiles.LdtWithLine(28, "0");
            var strict = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.FromFile);

            Assert.Throws<InvalidDataException>(() => strict.Parse(zeroFlux));
            // The factory's parser allows it.
            var data = _factory.CreatePhotometryParser(LorReturnMode.FromFile).Parse(zeroFlux);
            Assert.Equal(0, data.Equipments[0].TotalFlux);
        }

        [Fact]
        public void LiTGCalculator_DividesIntensityByTheProjectedLuminousArea()
        {
            var data = _factory.CreatePhotometryParser(LorReturnMode.FromFile).Parse(TestFiles.Bytes("sample.ldt"));

            // Straight down only the 560 x 260 mm bottom is seen: 300 cd/klm x 4 klm / 0.1456 m².
            var luminance = _factory.CreateLiTGCalculator().GetLuminance(data.LightEmittingObject, 0, 0, 4000, false);

            Assert.Equal(1200 / 0.1456, luminance, 6);
        }
    }
}
