using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CSpectrumUtilities;

namespace Examples
{
    /// <summary>
    /// spectrum &lt;file&gt; [png]: loads a spectrum file (one "wavelength⟨tab⟩intensity" line per pair),
    /// prints x, y, the colour temperature and Ra, and writes the drawing as a PNG (default: the
    /// file's name with .png).
    /// </summary>
    internal static class SpectrumExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: spectrum <file> [png]");
                return 1;
            }

            var spectrum = new CSpectrum();
            if (!spectrum.LoadFromFile(args[0]))
            {
                Console.Error.WriteLine($"no such file: {args[0]}");
                return 1;
            }

            var xyY = spectrum.Interpolate().xyYfromSpectrum(true);
            Console.WriteLine(FormattableString.Invariant(
                $"{spectrum.Name}: {spectrum.DataPairCount} pairs, x {xyY.val1:F4}, y {xyY.val2:F4}, colour temperature {spectrum.ColorTemperatureFromSpectrum()} K, Ra {spectrum.ColorRenderingIndex()}"));

            var png = args.Length > 1 ? args[1] : Path.ChangeExtension(args[0], ".png");
            using (Bitmap bitmap = spectrum.DrawSpectrumToBitmap(800, 400))
                bitmap.Save(png, ImageFormat.Png);
            Console.WriteLine($"drawing: {png}");
            return 0;
        }
    }
}
