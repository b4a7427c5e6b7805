/*
 * Renders illuminant A into a bitmap and checks its size and which pixels are shaded. It then
 * fills a DataGridView with one row per data pair and checks that a row can be used to look up its
 * pair and delete it.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CSpectrumUtilities;
using Xunit;

namespace Program.Tests.SpectrumUtilities
{
    /// <summary>
    /// Windows Forms needs a display under Mono: run under xvfb-run.
    /// </summary>
    public class DrawingTests
    {
        [Fact]
        public void DrawSpectrumToBitmap_ShadesAboveTheCurveOnly()
        {
            var spectrum = new CSpectrum(CSpectrum.SpectrumAData.ToList(), "A");
            using (Bitmap bitmap = spectrum.DrawSpectrumToBitmap(400, 100))
            {
                Assert.Equal(new Size(400, 100), bitmap.Size);
                // Pixel (10,10), near the top at the short-wavelength end, must not be black;
                // (390,50), at mid height near the long-wavelength end, must stay black.
                Assert.NotEqual(Color.Black.ToArgb(), bitmap.GetPixel(10, 10).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(390, 50).ToArgb());
            }
        }

        [Fact]
        public void ToRows_GivesRowsThatFindTheirPairs()
        {
            var grid = new DataGridView();
            grid.Columns.Add("n", "n");
            grid.Columns.Add("wavelength", "wavelength");
            grid.Columns.Add("intensity", "intensity");
            var spectrum = new CSpectrum("380\t0.5\n385\t1.5\n");

            var rows = spectrum.ToRows(ref grid);

            // Each row holds the 1-based index, then wavelength and intensity, matching the three
            // columns added above.
            Assert.Equal(new object[] { 2, 385, 1.5 }, rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.Same(spectrum[1], spectrum[rows[1]]);
            Assert.True(spectrum.Del(rows[0]));
            Assert.Equal(1, spectrum.DataPairCount);
        }
    }
}
