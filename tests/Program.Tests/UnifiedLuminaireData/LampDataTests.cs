/*
 * Stores lamp data on a light emitting object, then saves and reloads the product. It checks the
 * stored values, the spectrum and the burning-time interpolation of the maintenance and survival
 * factors.
 */
using System.Linq;
using Landeno.Ralneren.UnifiedLuminaireData;
using Xunit;

namespace Program.Tests.UnifiedLuminaireData
{
    public class LampDataTests
    {
        [Fact]
        public void LampData_KeepsValuesAndInterpolatesMaintenanceByBurningTime()
        {
            var leo = new LightEmittingObjClass();
            var lamp = new LampDataClass { NoLamps = 2, TotalFlux = 3000, TotalLoad = 24, ColorIndex = 90, ColorTemperature = 3000 };
            lamp.set_Name(0, "LED");
            // The three burning times pair index by index with the two factor lists that follow.
            lamp.set_BurningTimes(new object[] { 0.0, 10000.0, 20000.0 });
            lamp.set_LumenMaintenanceFactors(new object[] { 1.0, 0.9, 0.8 });
            lamp.set_SurvivalFactors(new object[] { 1.0, 1.0, 0.5 });
            lamp.put_Spectrum(new object[] { 450, 550 }, new object[] { 0.7, 1.0 });
            leo.AddLampData(lamp);

            var item = new DataItemClass();
            item.AddLightEmittingObj(leo);
            var product = new ProductClass();
            product.AddDataItem(item);
            var loaded = new ProductClass();
            loaded.LoadFromSafearray(product.SaveSafeArray());
            var l = (LampData)loaded.get_DataItem(0).get_LightEmittingObj(0).get_LampData(0);

            Assert.Equal((2, 3000.0, 24.0, 90, 3000, "LED"), (l.NoLamps, l.TotalFlux, l.TotalLoad, l.ColorIndex, l.ColorTemperature, l.get_Name(0)));
            // 15000 h lies halfway between 10000 and 20000, so linear interpolation gives (0.9 +
            // 0.8) / 2 = 0.85, and for survival (1.0 + 0.5) / 2 = 0.75.
            Assert.Equal(0.85, l.get_LumenMaintenanceFactorFromBurningTime(15000), 6);
            Assert.Equal(0.75, l.get_SurvivalFactorFromBurningTime(15000), 6);
            l.get_Spectrum(out object waveLengths, out object intensities);
            // The spectrum reads back as the same wavelength and intensity arrays that were put in
            // before the save.
            Assert.Equal(new object[] { 450, 550 }, (object[])waveLengths);
            Assert.Equal(new object[] { 0.7, 1.0 }, (object[])intensities);
        }
    }
}
