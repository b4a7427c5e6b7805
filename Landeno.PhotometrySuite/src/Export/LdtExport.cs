/*
 * Serialises photometry data into the line layout of an Eulumdat file and encodes the text with
 * the caller's encoding. The stored planes of the distribution are unfolded through SymmetryPlanes
 * into the full list of C angles. The header, lamp sets and direct ratios follow in a fixed order.
 * The intensities of the planes Eulumdat stores for the symmetry are then sampled back through
 * GetIntensity. The choice of stored planes uses the same first plane and plane count as ParseLdt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Export.Public;

namespace Landeno.PhotometrySuite.Export
{
    /// <summary>
    /// Writes photometry data as an Eulumdat (LDT) file.
    /// </summary>
    internal sealed class LdtExport : IExport
    {
        public byte[] ExportAsByteArray(IPhotometryData data, Encoding encoding)
        {
            var leo = data.LightEmittingObject ?? throw new InvalidOperationException("The photometry data has no light-emitting object");
            var distribution = leo.LightDistribution;
            var symmetry = (int) distribution.Symmetry;

            // Every C plane of the full circle, then the planes the symmetry stores (Eulumdat Mc1..Mc2).
            var all = symmetry == 1
                ? new[] { 0.0 }
                : distribution.CAngles.SelectMany(c => SymmetryPlanes.Images(c, distribution.Symmetry)).Select(SymmetryPlanes.Normalize)
                    .Distinct().OrderBy(c => c).ToArray();
            // mc counts the planes over the whole circle. Distinct compares the normalised angles
            // exactly.
            var mc = all.Length;
            IEnumerable<int> stored;
            // Selects which indices of all are written as stored planes. Example with mc = 24 (15°
            // steps): symmetry 2 writes indices 0..12 (C0 to C180), symmetry 3 writes 18..23 then
            // 0..6 (C270 through C0 to C90), symmetry 4 writes 0..6 (C0 to C90), and no symmetry
            // writes all 24.
            switch (symmetry)
            {
                case 1: stored = new[] { 0 }; break;
                case 2: stored = Enumerable.Range(0, mc / 2 + 1); break;
                case 3: stored = Enumerable.Range(3 * mc / 4, mc / 2 + 1).Select(i => i % mc); break;
                case 4: stored = Enumerable.Range(0, mc / 4 + 1); break;
                default: stored = Enumerable.Range(0, mc); break;
            }

            // The header follows Eulumdat order. The two empty lines stand in the places of the
            // file name line and the date and user line, which ParseLdt skips.
            var lines = new List<string>
            {
                Text(data.Company),
                Number(data.TypeIndicator),
                Number(symmetry),
                Number(mc),
                Number(Step(all, 360)),
                Number(distribution.GAngles.Length),
                Number(Step(distribution.GAngles, distribution.GAngles.Last() - distribution.GAngles[0])),
                Text(data.MeasurementReport),
                Text(data.LuminaireName),
                Text(data.LuminaireNumber),
                string.Empty,
                string.Empty,
                Number(data.Length),
                Number(data.Width),
                Number(data.Height),
                Number(leo.LuminousLength),
                Number(leo.LuminousWidth),
                Number(leo.LuminousHeightC0),
                Number(leo.LuminousHeightC90),
                Number(leo.LuminousHeightC180),
                Number(leo.LuminousHeightC270),
                Number(data.DownwardFluxFraction),
                Number(data.LightOutputRatio),
                Number(data.ConversionFactor),
                Number(data.Tilt),
                Number(data.Equipments.Count)
            };
            // Lamp sets are written field by field: every set's lamp count first, then every lamp
            // type, and so on, in the order ParseLdt reads them.
            lines.AddRange(data.Equipments.Select(e => Number(e.NumberOfLamps)));
            lines.AddRange(data.Equipments.Select(e => Text(e.LampType)));
            lines.AddRange(data.Equipments.Select(e => Number(e.TotalFlux)));
            lines.AddRange(data.Equipments.Select(e => Text(e.ColorTemperature)));
            lines.AddRange(data.Equipments.Select(e => Text(e.ColorRenderingIndex)));
            lines.AddRange(data.Equipments.Select(e => Number(e.Wattage)));
            // Always writes exactly ten values; a null or shorter array is padded with 0.
            lines.AddRange(Enumerable.Range(0, 10).Select(i => Number(data.DirectRatios != null && i < data.DirectRatios.Length ? data.DirectRatios[i] : 0)));
            lines.AddRange(all.Select(Number));
            lines.AddRange(distribution.GAngles.Select(Number));
            foreach (var plane in stored)
            {
                // Values at stored angles come back unchanged, because Linear returns the exact
                // stored value at a node. Angles that exist only as symmetry images are read from
                // the stored plane that supplied them.
                lines.AddRange(distribution.GAngles.Select(g => Number(distribution.GetIntensity(all[plane], g, false))));
            }

            // Every line, including the last, ends in CR LF.
            return encoding.GetBytes(string.Join("\r\n", lines) + "\r\n");
        }

        /// <summary>
        /// The distance between equidistant angles, 0 when they are not equidistant.
        /// </summary>
        private static double Step(double[] angles, double span)
        {
            // Fewer than two angles have no spacing to report.
            if (angles.Length < 2)
            {
                return 0;
            }

            var step = angles[1] - angles[0];
            // Every gap must match the first one, and for C angles (span 360) count × step must
            // close the full circle. Example: 24 planes 15° apart give 15, while 0, 15, 30 give 0
            // because 3 × 15 is not 360. For gamma angles the span check follows from the equal
            // gaps.
            return angles.Zip(angles.Skip(1), (a, b) => b - a).All(d => Math.Abs(d - step) < 1e-6)
                   && Math.Abs(step * (span == 360 ? angles.Length : angles.Length - 1) - span) < 1e-6
                ? step
                : 0;
        }

        /// <summary>
        /// A line break inside a text field would shift every following line, so line breaks become
        /// spaces.
        /// </summary>
        private static string Text(string text) => (text ?? string.Empty).Replace('\r', ' ').Replace('\n', ' ');

        /// <summary>
        /// "R" with the invariant culture writes a period as the decimal separator and enough
        /// digits to read the same double back.
        /// </summary>
        private static string Number(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        private static string Number(int value) => value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Creates the suite's exporters.
    /// </summary>
    public static class Module
    {
        public static IExport CreateLdtExport() => new LdtExport();
    }
}

namespace Landeno.PhotometrySuite.Export.Public
{
    public interface IExport
    {
        byte[] ExportAsByteArray(IPhotometryData data, Encoding encoding);
    }
}
