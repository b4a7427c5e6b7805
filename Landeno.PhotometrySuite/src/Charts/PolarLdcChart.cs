/*
 * Draws the polar light distribution chart of one photometry data object into a square bitmap and
 * returns it encoded as BMP, JPEG or PNG. Render samples the C0, C90, C180 and C270 planes at
 * whole gamma degrees to find the peak. NiceMaximum rounds that peak up to give the value of the
 * outer ring. Curve turns each pair of opposite planes into one polyline in pixel coordinates.
 * PolarLdcSettings supplies the picture size, and the module classes at the end create the
 * settings and the chart for callers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Gfx.Factory;

namespace Landeno.PhotometrySuite.Charts
{
    internal sealed class PolarLdcSettings : IPolarLdcSettings
    {
        /// <summary>
        /// The default picture is 400 × 400 pixels. Render also derives the centre, radius, pen
        /// width and font size from this value.
        /// </summary>
        public int Size { get; set; } = 400;
    }

    /// <summary>
    /// The polar light distribution curve: the C0-C180 plane (solid red) and the C90-C270 plane
    /// (dashed blue) in cd/klm, gamma 0 pointing down.
    /// </summary>
    internal sealed class PolarLdcChart : IPolarLdcChart
    {
        private readonly IPhotometryData _data;
        private readonly IPolarLdcSettings _settings;

        public PolarLdcChart(IPhotometryData data, IPolarLdcSettings settings)
        {
            _data = data;
            _settings = settings;
        }

        public byte[] Render(GfxFormat format)
        {
            var distribution = _data.LightEmittingObject.LightDistribution;
            var size = _settings.Size;
            var center = size / 2f;
            // For size 400 the centre is (200, 200) and the outer ring has a radius of 168 pixels,
            // which leaves a margin for the labels.
            var radius = size * 0.42f;
            // This is the peak over the four main planes at gamma 0 to 180 in 1° steps, which are
            // the same planes the curves draw.
            var max = new[] { 0.0, 90, 180, 270 }
                .SelectMany(c => Enumerable.Range(0, 181).Select(g => distribution.GetIntensity(c, g, false))).Max();
            // Example: a peak of 347 cd/klm gives 500, so the outer ring reads 500 and the inner
            // rings read 125, 250 and 375.
            var scale = NiceMaximum(max);

            using (var bitmap = new Bitmap(size, size))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var grid = new Pen(Color.LightGray, 1))
            using (var c0 = new Pen(Color.Red, Math.Max(1, size / 200f)))
            using (var c90 = new Pen(Color.Blue, Math.Max(1, size / 200f)) { DashStyle = DashStyle.Dash })
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(6, size / 40f), GraphicsUnit.Pixel))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.Clear(Color.White);
                // The four rings are equally spaced. Each label is drawn just inside its ring,
                // below the centre, on the gamma 0 axis.
                for (var ring = 1; ring <= 4; ring++)
                {
                    var r = radius * ring / 4;
                    graphics.DrawEllipse(grid, center - r, center - r, 2 * r, 2 * r);
                    graphics.DrawString((scale * ring / 4).ToString("0.##"), font, Brushes.Gray, center + 2, center + r - font.Size - 2);
                }

                // Spokes are drawn every 30°. X comes from the sine and y from the cosine, so
                // angle 0 points straight down, matching gamma 0 in Curve.
                for (var angle = 0; angle < 360; angle += 30)
                {
                    var a = angle * Math.PI / 180;
                    graphics.DrawLine(grid, center, center, center + radius * (float) Math.Sin(a), center + radius * (float) Math.Cos(a));
                }

                // radius / scale converts cd/klm to pixels, so the rounded maximum lands exactly
                // on the outer ring. NiceMaximum never returns 0, so this never divides by zero.
                graphics.DrawLines(c0, Curve(distribution, 0, 180, center, radius / scale));
                graphics.DrawLines(c90, Curve(distribution, 90, 270, center, radius / scale));
                graphics.DrawString("cd/klm", font, Brushes.Black, 2, 2);

                using (var stream = new MemoryStream())
                {
                    // Any format other than BMP or JPG, including PNG, is written as PNG.
                    bitmap.Save(stream, format == GfxFormat.GF_BMP ? ImageFormat.Bmp
                        : format == GfxFormat.GF_JPG ? ImageFormat.Jpeg : ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// The plane c on the right, from gamma 180 to 0, then the opposite plane on the left, from 0 to 180.
        /// </summary>
        private static PointF[] Curve(ILightDistribution distribution, double c, double opposite, float center, double pixelsPerUnit)
        {
            // Places gamma g of a plane at a distance of intensity × pixelsPerUnit from the
            // centre. Side 1 puts the point right of the vertical axis and -1 puts it left. Gamma
            // 0 lies below the centre and 180 above, because the bitmap's y axis grows downward.
            PointF Point(double plane, int g, int side)
            {
                var r = distribution.GetIntensity(plane, g, false) * pixelsPerUnit;
                var a = g * Math.PI / 180;
                return new PointF(center + side * (float) (r * Math.Sin(a)), center + (float) (r * Math.Cos(a)));
            }

            // This yields 362 points: plane c from gamma 180 down to 0, then the opposite plane
            // from 0 up to 180. The line therefore runs from top right through the bottom to top
            // left in one stroke. Gamma outside the measured range gives 0 and pulls the line to
            // the centre.
            return Enumerable.Range(0, 181).Reverse().Select(g => Point(c, g, 1))
                .Concat(Enumerable.Range(0, 181).Select(g => Point(opposite, g, -1))).ToArray();
        }

        /// <summary>
        /// The maximum rounded up to 1, 2 or 5 times a power of ten.
        /// </summary>
        private static double NiceMaximum(double max)
        {
            // A zero or negative peak gives 1. This also keeps Log10 from receiving 0 and keeps
            // the scale usable as a divisor.
            if (max <= 0)
            {
                return 1;
            }

            // power is the largest power of ten not above max. Example: max 0.03 gives power 0.01
            // and candidates 0.01, 0.02, 0.05, 0.1, so 0.05 is chosen. The factor 10 guarantees
            // that First always finds a value.
            var power = Math.Pow(10, Math.Floor(Math.Log10(max)));
            return new[] { 1, 2, 5, 10 }.Select(f => f * power).First(v => v >= max);
        }
    }
}

namespace Landeno.PhotometrySuite.Charts.DataInterface
{
    public interface IPolarLdcSettings
    {
        /// <summary>The width and height of the picture in pixels.</summary>
        int Size { get; set; }
    }
}

namespace Landeno.PhotometrySuite.Charts.Public
{
    public interface IPolarLdcChart
    {
        byte[] Render(GfxFormat format);
    }
}

namespace Landeno.PhotometrySuite.Charts.Module
{
    public static class ChartSettings
    {
        public static IPolarLdcSettings CreateForPolarLdc() => new PolarLdcSettings();
    }

    public static class Charts
    {
        public static IPolarLdcChart CreatePolarLdcChart(IPhotometryData photometryData, IPolarLdcSettings settings) =>
            new PolarLdcChart(photometryData, settings);
    }
}
