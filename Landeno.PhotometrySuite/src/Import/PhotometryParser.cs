/*
 * Turns the bytes of an Eulumdat or IES LM-63 file into a PhotometryData object with one
 * light-emitting object and its distribution. Parse picks the reader from FileTypeDetector's
 * result. ParseLdt walks the lines in the fixed Eulumdat order, while ParseIes collects bracketed
 * keywords up to the TILT line and then reads everything after it as one stream of numbers. Both
 * readers put the stored C planes in ascending order with SortPlanes and pass the lamp flux to
 * CheckFlux, which honours the flag set through AllowLuminousFluxZero. ParseIes also converts
 * candela to cd/klm, integrating the distribution with Integrate for absolute photometry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Import.Public;
using CoreModule = Landeno.PhotometrySuite.Core.Module;

namespace Landeno.PhotometrySuite.Import
{
    /// <summary>
    /// Reads Eulumdat (LDT) and IES LM-63 (type C) photometry into the suite's photometry data.
    /// </summary>
    internal sealed class PhotometryParser : IPhotometryParser
    {
        /// <summary>
        /// False by default, so a zero or negative total flux makes both readers throw. It must be
        /// set before Parse is called to take effect.
        /// </summary>
        private bool _allowLuminousFluxZero;

        public void AllowLuminousFluxZero(bool allow)
        {
            _allowLuminousFluxZero = allow;
        }

        public IPhotometryData Parse(byte[] content)
        {
            // The chosen reader gets the lines from PhotometryText.Lines. Unknown, or any other
            // result, ends in InvalidDataException.
            switch (new FileTypeDetector().Detect(content))
            {
                case PhotometryFileType.Ldt:
                    return ParseLdt(PhotometryText.Lines(content));
                case PhotometryFileType.Ies:
                    return ParseIes(PhotometryText.Lines(content));
                default:
                    throw new InvalidDataException("The content is neither Eulumdat nor IES photometry");
            }
        }

        #region Eulumdat

        private IPhotometryData ParseLdt(string[] lines)
        {
            var index = 0;
            // index advances with every read, so the order of the calls below is the order of
            // lines in the file. Running out of lines throws instead of returning defaults.
            string Next() => index < lines.Length ? lines[index++] : throw new InvalidDataException("The Eulumdat file ends early");
            double NextNumber() => PhotometryText.Number(Next());
            int NextInteger() => PhotometryText.Integer(Next());

            var data = new PhotometryData();
            data.Company = Next().Trim();
            data.TypeIndicator = NextInteger();
            var symmetry = NextInteger();
            var mc = NextInteger();
            NextNumber(); // Dc: the C angles are listed below
            var ng = NextInteger();
            NextNumber(); // Dg: the gamma angles are listed below
            data.MeasurementReport = Next().Trim();
            data.LuminaireName = Next().Trim();
            data.LuminaireNumber = Next().Trim();
            Next(); // file name
            Next(); // date and user
            data.Length = NextNumber();
            data.Width = NextNumber();
            data.Height = NextNumber();
            // The six luminous area values, in order: length or diameter, width, then the heights
            // at C0, C90, C180 and C270.
            var area = new[] { NextNumber(), NextNumber(), NextNumber(), NextNumber(), NextNumber(), NextNumber() };
            data.DownwardFluxFraction = NextNumber();
            data.LightOutputRatio = NextNumber();
            data.ConversionFactor = NextNumber();
            data.Tilt = NextNumber();

            // Checked only after the whole header is read, so a file that is too short fails with
            // "ends early" first. Rotational symmetry allows mc = 0. Symmetry 2 needs an even
            // plane count, and symmetries 3 and 4 need a multiple of four, so the stored ranges
            // below fall on whole planes.
            if (symmetry < 0 || symmetry > 4 || ng < 1 || mc < (symmetry == 1 ? 0 : 1)
                || (symmetry == 2 && mc % 2 != 0) || (symmetry >= 3 && mc % 4 != 0))
            {
                throw new InvalidDataException("The Eulumdat symmetry, plane or angle counts are invalid");
            }

            var sets = NextInteger();
            if (sets < 0)
            {
                throw new InvalidDataException("The number of lamp sets is negative");
            }

            // Lamp sets are stored column by column. Each ForEach reads one line per set for a
            // single field.
            var equipments = Enumerable.Range(0, sets).Select(_ => new Equipment()).ToList();
            equipments.ForEach(e => e.NumberOfLamps = NextInteger());
            equipments.ForEach(e => e.LampType = Next().Trim());
            equipments.ForEach(e => e.TotalFlux = NextNumber());
            equipments.ForEach(e => e.ColorTemperature = Next().Trim());
            equipments.ForEach(e => e.ColorRenderingIndex = Next().Trim());
            equipments.ForEach(e => e.Wattage = NextNumber());
            equipments.ForEach(data.Equipments.Add);

            data.DirectRatios = Enumerable.Range(0, 10).Select(_ => NextNumber()).ToArray();
            // All mc C angles of the full circle are listed, even when only some of the planes
            // carry intensities.
            var cAll = Enumerable.Range(0, mc).Select(_ => NextNumber()).ToArray();
            var gAngles = Enumerable.Range(0, ng).Select(_ => NextNumber()).ToArray();

            // First stored plane (0-based) and the number of stored planes for each symmetry.
            int first, planes;
            // This is the same selection LdtExport uses when writing. Example with mc = 24:
            // symmetry 3 starts at index 18 and reads 13 planes, indices 18..23 and then 0..6
            // through the modulo.
            switch (symmetry)
            {
                case 1: first = 0; planes = 1; break;
                case 2: first = 0; planes = mc / 2 + 1; break;
                case 3: first = 3 * mc / 4; planes = mc / 2 + 1; break;
                case 4: first = 0; planes = mc / 4 + 1; break;
                default: first = 0; planes = mc; break;
            }

            // With rotational symmetry and mc = 0 there is no listed angle, so the single plane
            // gets C0.
            var cAngles = Enumerable.Range(first, planes).Select(p => mc == 0 ? 0 : cAll[p % mc]).ToArray();
            var intensities = Enumerable.Range(0, planes * ng).Select(_ => NextNumber()).ToArray();
            // C90-C270 symmetry stores C270 to C90 across C0: the planes are put in ascending order.
            SortPlanes(ref cAngles, ref intensities, ng);

            // The sum of the sets' total flux; two sets of 3000 lm give 6000.
            var flux = equipments.Sum(e => e.TotalFlux);
            CheckFlux(flux);
            // Intensities are kept as read, since Eulumdat stores them in cd/klm already. Absolute
            // photometry is recognised by a negative lamp count in any set.
            var distribution = new LightDistribution(cAngles, gAngles, intensities, (Symmetry) symmetry,
                equipments.Any(e => e.NumberOfLamps < 0));
            var leo = CoreModule.CreateLightEmittingObject(distribution);
            leo.LuminousLength = area[0];
            leo.LuminousWidth = area[1];
            leo.LuminousHeightC0 = area[2];
            leo.LuminousHeightC90 = area[3];
            leo.LuminousHeightC180 = area[4];
            leo.LuminousHeightC270 = area[5];
            data.LightEmittingObject = leo;
            return data;
        }

        #endregion

        #region IES LM-63

        private IPhotometryData ParseIes(string[] lines)
        {
            var data = new PhotometryData();
            var keywords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var index = 0;
            // Keyword lines have the form [KEY] value. Lines without brackets, such as the IESNA
            // format line, are ignored. A repeated key is joined to its earlier value with a
            // space, and keys compare case-insensitively.
            for (; index < lines.Length && !lines[index].TrimStart().StartsWith("TILT=", StringComparison.OrdinalIgnoreCase); index++)
            {
                var line = lines[index].Trim();
                var end = line.IndexOf(']');
                if (line.StartsWith("[") && end > 0)
                {
                    var key = line.Substring(1, end - 1);
                    var value = line.Substring(end + 1).Trim();
                    keywords[key] = keywords.TryGetValue(key, out var before) ? before + " " + value : value;
                }
            }

            // index reaches lines.Length only when no line started with TILT=.
            if (index == lines.Length)
            {
                throw new InvalidDataException("The IES file has no TILT line");
            }

            var tilt = lines[index].Trim().Substring(5).Trim();
            // All later lines are split on spaces, tabs and commas into one token list, so numbers
            // may wrap across lines freely.
            var tokens = lines.Skip(index + 1)
                .SelectMany(l => l.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
            var position = 0;
            double Next() => position < tokens.Count ? PhotometryText.Number(tokens[position++]) : throw new InvalidDataException("The IES file ends early");

            // Included tilt data is stepped over: the geometry value, the pair count, then that
            // many angles and as many multipliers. None of these values are applied.
            if (tilt.Equals("INCLUDE", StringComparison.OrdinalIgnoreCase))
            {
                Next(); // lamp-to-luminaire geometry
                var pairs = (int) Next();
                position += 2 * pairs;
            }

            var lamps = (int) Next();
            var lumensPerLamp = Next();
            var multiplier = Next();
            var nV = (int) Next();
            var nH = (int) Next();
            var photometricType = (int) Next();
            // Unit type 1 means feet; anything else is treated as metres. Example: a width of 2
            // gives 609.6 mm in feet and 2000 mm in metres.
            var unitsToMm = (int) Next() == 1 ? 304.8 : 1000.0;
            // A round opening has a negative width and length, its diameter: stored as Eulumdat stores
            // a round one, width 0 and length the diameter.
            data.Width = Math.Max(0, Next()) * unitsToMm;
            // Stored as absolute values, so a negative diameter still gives a positive length;
            // height is handled the same way.
            data.Length = Math.Abs(Next()) * unitsToMm;
            data.Height = Math.Abs(Next()) * unitsToMm;
            // The ballast factor scales every candela value below, together with the multiplier.
            var ballastFactor = Next();
            Next(); // future use
            var watts = Next();
            // Checked after the fixed header has been read. Only photometric type 1 (type C) is
            // accepted, with at least one angle in each direction.
            if (photometricType != 1 || nV < 1 || nH < 1)
            {
                throw new InvalidDataException("Only IES type C photometry with angles is read");
            }

            // LM-63 order is all vertical (gamma) angles, then all horizontal (C) angles, then nV
            // candela values per C plane. This matches the plane-after-plane layout of
            // Intensities.
            var gAngles = Enumerable.Range(0, nV).Select(_ => Next()).ToArray();
            var cAngles = Enumerable.Range(0, nH).Select(_ => Next()).ToArray();
            var candelas = Enumerable.Range(0, nV * nH).Select(_ => Next() * multiplier * ballastFactor).ToArray();

            Symmetry symmetry;
            // Symmetry is inferred from the first and last C angle only. Examples: one plane gives
            // rotational symmetry, 0 to 90 gives C0C180C90C270, 0 to 180 gives C0C180, 90 to 270
            // gives C90C270, and 0 to 360 gives none.
            var last = cAngles[nH - 1];
            if (nH == 1) symmetry = Symmetry.VerticalAxis;
            else if (cAngles[0] == 0 && last == 90) symmetry = Symmetry.C0C180C90C270;
            else if (cAngles[0] == 0 && last == 180) symmetry = Symmetry.C0C180;
            else if (cAngles[0] == 90 && last == 270) symmetry = Symmetry.C90C270;
            else symmetry = Symmetry.None;
            // Under C90-C270 symmetry, plane c has the same values as plane 180 - c. So 90, 135,
            // 180, 225, 270 become 90, 45, 0, 315, 270, and after sorting 0, 45, 90, 270, 315,
            // each with its values.
            if (symmetry == Symmetry.C90C270)
            {
                // Stored as Eulumdat stores it: the mirror planes C270 to C90, in ascending order.
                cAngles = cAngles.Select(c => SymmetryPlanes.Normalize(180 - c)).ToArray();
                SortPlanes(ref cAngles, ref candelas, nV);
            }

            // Without symmetry, a full 0 to 360 list repeats C0 at C360. Dropping the last plane
            // and its nV values makes the planes cover the circle once.
            if (symmetry == Symmetry.None && nH > 1 && last - cAngles[0] >= 360)
            {
                // The 360 plane repeats the 0 plane.
                nH--;
                cAngles = cAngles.Take(nH).ToArray();
                candelas = candelas.Take(nH * nV).ToArray();
            }

            // LM-63 marks absolute photometry with negative lumens per lamp. The flux is then
            // integrated from the candela values, which are still in cd at this point.
            var isAbsolute = lumensPerLamp < 0;
            var flux = isAbsolute
                ? Integrate(new LightDistribution(cAngles, gAngles, candelas, symmetry, true))
                : lamps * lumensPerLamp;
            CheckFlux(flux);
            // Converts candela to cd/klm; 600 cd at 6000 lm becomes 100. When a non-positive flux
            // is allowed, the candela values are kept unscaled so there is no division by zero.
            var intensities = flux > 0 ? candelas.Select(v => v * 1000 / flux).ToArray() : candelas;

            keywords.TryGetValue("MANUFAC", out var company);
            keywords.TryGetValue("LUMINAIRE", out var name);
            keywords.TryGetValue("LUMCAT", out var number);
            keywords.TryGetValue("TEST", out var report);
            keywords.TryGetValue("LAMP", out var lampType);
            data.Company = company ?? string.Empty;
            data.LuminaireName = name ?? string.Empty;
            data.LuminaireNumber = number ?? string.Empty;
            data.MeasurementReport = report ?? string.Empty;
            // Eulumdat type 1 for rotational symmetry, otherwise 3.
            data.TypeIndicator = symmetry == Symmetry.VerticalAxis ? 1 : 3;
            // Absolute photometry is carried as a negative lamp count, as Eulumdat does. The IES
            // header read here has no colour temperature or colour rendering, so these stay empty
            // and 0.
            data.Equipments.Add(CoreModule.CreateEquipment(isAbsolute ? -Math.Abs(lamps) : lamps, lampType ?? string.Empty,
                flux, string.Empty, 0, watts));

            var distribution = new LightDistribution(cAngles, gAngles, intensities, symmetry, isAbsolute);
            var leo = CoreModule.CreateLightEmittingObject(distribution);
            leo.LuminousLength = data.Length;
            leo.LuminousWidth = data.Width;
            // The luminous area takes the luminaire length and width, and the same height on all
            // four sides.
            leo.LuminousHeightC0 = leo.LuminousHeightC90 = leo.LuminousHeightC180 = leo.LuminousHeightC270 = data.Height;
            data.LightEmittingObject = leo;
            return data;
        }

        /// <summary>
        /// The luminous flux of a distribution in cd: the intensities summed over 1° x 1° zones.
        /// </summary>
        private static double Integrate(ILightDistribution distribution)
        {
            // Uses the midpoint rule: cells centred on half degrees, 180 gamma rows by 360 C
            // columns, each weighted by its solid angle sin(γ)·dγ·dC in radians. A uniform 1 cd
            // distribution sums to about 4π ≈ 12.57. Gamma outside the measured range contributes
            // 0.
            const double step = Math.PI / 180;
            var flux = 0.0;
            for (var g = 0.5; g < 180; g++)
            {
                var zone = Math.Sin(g * step) * step * step;
                for (var c = 0.5; c < 360; c++)
                {
                    flux += distribution.GetIntensity(c, g, false) * zone;
                }
            }

            return flux;
        }

        #endregion

        private static void SortPlanes(ref double[] cAngles, ref double[] intensities, int perPlane)
        {
            // Local copies are needed because a lambda cannot capture ref parameters.
            var angles = cAngles;
            var values = intensities;
            // Each plane's block of perPlane values moves together with its angle. OrderBy is
            // stable, so equal angles keep their original order.
            var order = Enumerable.Range(0, angles.Length).OrderBy(p => angles[p]).ToArray();
            cAngles = order.Select(p => angles[p]).ToArray();
            intensities = order.SelectMany(p => values.Skip(p * perPlane).Take(perPlane)).ToArray();
        }

        private void CheckFlux(double flux)
        {
            // Zero and negative flux are both rejected unless allowed.
            if (flux <= 0 && !_allowLuminousFluxZero)
            {
                throw new InvalidDataException("The luminous flux of the lamps is zero");
            }
        }
    }

    /// <summary>
    /// Creates the suite's importers.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// Each call returns a new parser with its own AllowLuminousFluxZero flag.
        /// </summary>
        public static IPhotometryParser CreatePhotometryParser(LorReturnMode lorReturnMode) =>
            new PhotometryParser();

        public static IPhotometryFileTypeDetector CreateFileTypeDetector() => new FileTypeDetector();
    }
}
