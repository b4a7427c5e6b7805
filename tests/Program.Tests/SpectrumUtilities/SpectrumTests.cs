/*
 * Exercises CSpectrum end to end. It covers saving and loading text files, parsing
 * wavelength/intensity lines, and editing pairs with change events. It also generates daylight and
 * black-body spectra and derives colour temperature, CIE xy and the colour rendering index. The
 * last test converts a spectrum to the ULD form, both as an 81-value grid and as raw pairs.
 */
using System;
using System.IO;
using System.Linq;
using CSpectrumUtilities;
using Landeno.Ralneren.UnifiedLuminaireData;
using Xunit;

namespace Program.Tests.SpectrumUtilities
{
    public class SpectrumTests
    {
        /// <summary>
        /// Illuminant A built from the class's own table; several tests use it as a reference whose
        /// colour temperature is asserted as 2856 K.
        /// </summary>
        private static CSpectrum A() => new CSpectrum(CSpectrum.SpectrumAData.ToList(), "A");

        private static CSpectrum Daylight(double temperature)
        {
            var spectrum = new CSpectrum();
            spectrum.MakeNullSpectrum();
            spectrum.CreateDaylightSpectrum(temperature);
            return spectrum;
        }

        [Fact]
        public void SaveToFile_LoadFromFile_GivesTheSameSpectrum()
        {
            // Pairs are given out of order; after the round trip loaded[0] is 380, so the pairs
            // are stored sorted by wavelength.
            var spectrum = new CSpectrum("400\t1.25\n380\t0.1\n", "lamp");
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            Assert.True(spectrum.SaveToFile(path, true));
            // The file exists after the first save, and saving again with the flag false returns
            // false instead of writing.
            Assert.False(spectrum.SaveToFile(path, false));

            var loaded = new CSpectrum();
            Assert.True(loaded.LoadFromFile(path));
            File.Delete(path);

            // Loading names the spectrum after the file name without its extension, so the name is
            // set back to "lamp" before IsEqual is checked in both directions.
            Assert.Equal(Path.GetFileNameWithoutExtension(path), loaded.Name);
            loaded.Name = "lamp";
            Assert.True(loaded.IsEqual(spectrum) && spectrum.IsEqual(loaded));
            Assert.Equal(380, loaded[0].Wavelength);
        }

        [Fact]
        public void LoadFromFile_MissingFile_GivesFalseAndAnEmptySpectrum()
        {
            var spectrum = A();
            // A failed load still clears the spectrum: the A data and its name are gone.
            Assert.False(spectrum.LoadFromFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt")));
            Assert.True(spectrum.IsEmpty());
            Assert.Equal("", spectrum.Name);
        }

        [Fact]
        public void AddRange_SkipsLinesThatDoNotParse()
        {
            var spectrum = new CSpectrum();
            // Only "380\t1" and "390 2.5" count. The header line has no numbers and "385\tx" has a
            // non-numeric intensity. A single space works as a separator as well as a tab.
            Assert.Equal(2, spectrum.AddRange("380\t1\nwavelength\tintensity\n385\tx\n390 2.5\n"));
            Assert.Equal(2.5, spectrum[1].Intensity);
        }

        [Fact]
        public void Editing_AddsEachPairOnce_KeepsOrder_DeletesAndScales()
        {
            var spectrum = new CSpectrum();
            var changes = 0;
            spectrum.OnSpectrumDataChanged += (sender, e) => changes++;

            Assert.True(spectrum.Add(500, 2, true));
            // The string form of the same 500/2 pair is refused, so duplicates are caught across
            // both Add overloads.
            Assert.False(spectrum.Add("500\t2", true));
            Assert.True(spectrum.Add(new CSpectrumDataPair(450, 1)));
            // 450 was added after 500 but lands at index 0, so Add keeps the pairs sorted by
            // wavelength.
            Assert.Equal(450, spectrum[0].Wavelength);

            spectrum.Scale(2);
            // Scale multiplies intensities: the 500 nm pair, now at index 1, goes from 2 to 4.
            Assert.Equal(4, spectrum[1].Intensity);
            // Del matches wavelength and intensity; the 450 nm pair had intensity 1 before
            // Scale(2) doubled it, so it is deleted as 450/2.
            Assert.True(spectrum.Del(450, 2));
            Assert.Equal(1, spectrum.DataPairCount);
            Assert.Equal(3, changes);
        }

        [Fact]
        public void CreateDaylightSpectrum_FillsTheGridUpTo780nm_AndTakesTheNearestLimitOutsideItsRange()
        {
            var d65 = Daylight(6504);
            // On the 380 nm start with 5 nm steps, indices 79 and 80 are 775 and 780 nm; each
            // window allows ±0.5 around 65.1 and 63.4.
            Assert.InRange(d65[79].Intensity, 64.6, 65.6);
            Assert.InRange(d65[80].Intensity, 62.9, 63.9);
            // 3000 K gives the same spectrum as 4000 K, and 40000 K the same as 25000 K. So the
            // lower limit of the range is at least 4000 K and the upper limit at most 25000 K.
            Assert.True(Daylight(3000).IsEqual(Daylight(4000)));
            Assert.True(Daylight(40000).IsEqual(Daylight(25000)));
        }

        [Fact]
        public void ColorTemperatureAndXy_OfStandardSpectra()
        {
            var blackBody = new CSpectrum();
            blackBody.MakeNullSpectrum();
            blackBody.CreateBlackBodySpectrum(3000);
            var matched = new CSpectrum();
            // SpectrumFromColorTemperature returns true on success, and its result must come back
            // as exactly 4000 K from ColorTemperatureFromSpectrum.
            Assert.True(matched.SpectrumFromColorTemperature(4000));

            Assert.Equal(2856, A().ColorTemperatureFromSpectrum());
            // NormSpectrum yields the same 2856 K as illuminant A.
            Assert.Equal(2856, CSpectrum.NormSpectrum.ColorTemperatureFromSpectrum());
            Assert.Equal(3000, blackBody.ColorTemperatureFromSpectrum());
            Assert.Equal(4000, matched.ColorTemperatureFromSpectrum());
            var xyY = new CSpectrum(CSpectrum.SpectrumD65Data.ToList()).xyYfromSpectrum(true);
            // Both coordinates are rounded to four places before they are compared with the D65
            // white point 0.3127/0.3290.
            Assert.Equal((0.3127, 0.3290), (Math.Round(xyY.val1, 4), Math.Round(xyY.val2, 4)));
            // FromArgb with three arguments sets red, green and blue with full alpha, so 2000 K
            // must map to exactly this opaque colour.
            Assert.Equal(System.Drawing.Color.FromArgb(255, 140, 26), CColorTools.ColorFromTemperature(2000));
        }

        [Fact]
        public void ColorRenderingIndex_IncandescentIs100_WhiteLedLess()
        {
            // Blue chip at 450 nm and a broad phosphor at 565 nm, about 5960 K (daylight
            // reference); another CIE 13.3 implementation gives Ra 70.4 for it.
            var led = new CSpectrum(Enumerable.Range(0, 81).Select(i => 380 + 5 * i)
                .Select(nm => Math.Exp(-0.5 * Math.Pow((nm - 450) / 10.0, 2)) + 0.6 * Math.Exp(-0.5 * Math.Pow((nm - 565) / 50.0, 2))).ToArray());

            // Illuminant A scores the full 100, the LED must round to 70, and an empty spectrum
            // returns -1 instead of throwing.
            Assert.Equal(100, A().ColorRenderingIndex());
            Assert.Equal(70, led.ColorRenderingIndex());
            Assert.Equal(-1, new CSpectrum().ColorRenderingIndex());
        }

        [Fact]
        public void ConvertToUld_GivesTheInterpolatedGridAndTheRawPairs()
        {
            var spectrum = new CSpectrum("400\t10\n420\t30\n");

            var uld = spectrum.ConvertToULDSpectrum();
            Assert.Equal(tagSpectrumType.SPECTRUMTYPE_LED, uld.Type);
            Assert.Equal(81, uld.Values.Length);
            // Index 6 is 410 nm, halfway between 400 and 420, so interpolation gives (10+30)/2 =
            // 20. Index 80 is 780 nm, beyond the last pair, and is 0 rather than extrapolated.
            Assert.Equal((20.0, 0.0), (uld.Values[6], uld.Values[80]));

            var raw = spectrum.ConvertToULDValues();
            // ConvertToULDValues keeps only the given pairs without a grid, with the count,
            // wavelengths and intensities in separate fields.
            Assert.Equal(2, raw.m_iEntryCount);
            Assert.Equal(new[] { 400, 420 }, raw.m_arriWavelengthes);
            Assert.Equal(new[] { 10.0, 30.0 }, raw.m_arrdIntensities);
        }
    }
}
