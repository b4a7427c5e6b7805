using System.IO;
using Landeno.PhotometrySuite.Core;
using LuminaireDataTools.Impl;
using Xunit;

namespace Program.Tests.LuminaireDataToolsImpl
{
    /// <summary>
    /// The factory's detector and LiTG calculator are on the path of every photometry file that
    /// <see cref="UldPhotometryTests"/> loads.
    /// </summary>
    public class PhotometrySuiteFactoryTests
    {
        [Fact]
        public void Parser_RefusesZeroFlux_UnlessAllowed()
        {
            var zeroFlux = TestFiles.LdtWithLine(28, "0");
            var strict = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.FromFile);

            Assert.Throws<InvalidDataException>(() => strict.Parse(zeroFlux));
            // The factory's parser allows it.
            var data = PhotometrySuiteFactory.DefaultInstance.CreatePhotometryParser(LorReturnMode.FromFile).Parse(zeroFlux);
            Assert.Equal(0, data.Equipments[0].TotalFlux);
        }
    }
}
