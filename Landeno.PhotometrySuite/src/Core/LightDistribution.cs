/*
 * Holds a grid of intensities in cd/klm and answers the intensity at any C and gamma angle. The
 * constructor checks that the flat intensity array matches the plane and angle counts.
 * UnfoldPlanes then uses SymmetryPlanes once to spread the stored planes over the whole circle
 * into a sorted list padded beyond 0 and 360. GetIntensity searches that list for the C interval
 * around the requested angle and asks ValueInPlane for the neighbouring stored planes.
 * ValueInPlane searches the gamma angles the same way, and Linear or Quadratic interpolates in
 * both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Core
{
    internal sealed class LightDistribution : ILightDistribution
    {
        private const double Epsilon = 1e-9;

        // The stored planes unfolded over the full circle: (angle, stored plane), sorted, with two
        // planes repeated beyond each end so that interpolation runs across 0/360.
        private readonly List<KeyValuePair<double, int>> _planes;

        public LightDistribution(double[] cAngles, double[] gAngles, double[] intensities, Symmetry symmetry,
            bool isAbsolute)
        {
            // This check also ensures that CAngles and GAngles each hold at least one entry, which
            // GetIntensity and ValueInPlane index without further checks.
            if (cAngles == null || gAngles == null || intensities == null
                || cAngles.Length == 0 || gAngles.Length == 0
                || intensities.Length != cAngles.Length * gAngles.Length)
            {
                throw new ArgumentException("The intensities must hold one value for every C plane and gamma angle");
            }

            CAngles = cAngles;
            GAngles = gAngles;
            Intensities = intensities;
            Symmetry = symmetry;
            IsAbsolute = isAbsolute;
            _planes = UnfoldPlanes();
        }

        public double[] CAngles { get; }
        public double[] GAngles { get; }
        public double[] Intensities { get; }
        public Symmetry Symmetry { get; }
        public bool IsAbsolute { get; }

        public double GetIntensity(double c, double g, bool quadratic)
        {
            // Assumes GAngles are ascending. Epsilon lets angles that differ only by rounding
            // count as inside the range. Example: with GAngles 0 to 90, gamma 120 returns 0.
            if (g < GAngles[0] - Epsilon || g > GAngles[GAngles.Length - 1] + Epsilon)
            {
                return 0;
            }

            double result;
            // A single unfolded plane (rotational symmetry, or one plane without symmetry) means
            // the intensity does not depend on c.
            if (_planes.Count == 1)
            {
                result = ValueInPlane(_planes[0].Value, g, quadratic);
            }
            else
            {
                c = SymmetryPlanes.Normalize(c);
                // k starts at index 1, the last real plane shifted below 0, and stops at the last
                // real plane at most. This way [k, k+1] always brackets c, including across 0/360.
                // Example: planes 15 to 345 in 30° steps put -15 at index 1 and 15 at index 2, so
                // c = 5 interpolates between C345 and C15.
                var k = 1;
                while (k < _planes.Count - 3 && _planes[k + 1].Key <= c)
                {
                    k++;
                }

                if (!quadratic)
                {
                    result = Linear(c, _planes[k].Key, _planes[k + 1].Key,
                        ValueInPlane(_planes[k].Value, g, false), ValueInPlane(_planes[k + 1].Value, g, false));
                }
                else
                {
                    // Takes three planes around c, adding the extra one on the side of the nearer
                    // bracket. The two padding entries at each end of _planes keep k-1 and first+2
                    // inside the list.
                    var first = c - _planes[k].Key < _planes[k + 1].Key - c ? k - 1 : k;
                    result = Quadratic(c,
                        _planes[first].Key, _planes[first + 1].Key, _planes[first + 2].Key,
                        ValueInPlane(_planes[first].Value, g, true),
                        ValueInPlane(_planes[first + 1].Value, g, true),
                        ValueInPlane(_planes[first + 2].Value, g, true));
                }
            }

            // Quadratic interpolation can swing below zero between small values, so negative
            // results are cut to 0.
            return Math.Max(0, result);
        }

        private double ValueInPlane(int plane, double g, bool quadratic)
        {
            var n = GAngles.Length;
            // Intensities hold one block of GAngles.Length values per stored plane, so the plane
            // index selects where that block starts.
            var offset = plane * n;
            if (n == 1)
            {
                return Intensities[offset];
            }

            var j = 0;
            // j ends with GAngles[j] ≤ g < GAngles[j+1], clamped to 0 through n-2. A gamma just
            // beyond the last angle (within Epsilon) therefore uses the last interval.
            while (j < n - 2 && GAngles[j + 1] <= g)
            {
                j++;
            }

            // Quadratic interpolation needs three gamma angles, so with only two it falls back to
            // linear.
            if (!quadratic || n == 2)
            {
                return Linear(g, GAngles[j], GAngles[j + 1], Intensities[offset + j], Intensities[offset + j + 1]);
            }

            var first = g - GAngles[j] < GAngles[j + 1] - g ? j - 1 : j;
            // Near the first or last angle the triple is shifted inward rather than reaching past
            // the array.
            first = Math.Max(0, Math.Min(n - 3, first));
            return Quadratic(g, GAngles[first], GAngles[first + 1], GAngles[first + 2],
                Intensities[offset + first], Intensities[offset + first + 1], Intensities[offset + first + 2]);
        }

        private List<KeyValuePair<double, int>> UnfoldPlanes()
        {
            var planes = new List<KeyValuePair<double, int>>();
            // For rotational symmetry only the first stored plane is used, under the key 0.
            if (Symmetry == Symmetry.VerticalAxis)
            {
                planes.Add(new KeyValuePair<double, int>(0, 0));
                return planes;
            }

            for (var i = 0; i < CAngles.Length; i++)
            {
                foreach (var image in SymmetryPlanes.Images(CAngles[i], Symmetry))
                {
                    var angle = SymmetryPlanes.Normalize(image);
                    // An image already present within Epsilon is skipped, so the first stored
                    // plane that reaches an angle supplies it. Example: C0C180 with stored 0, 90
                    // and 180 unfolds to 0, 90, 180 and 270, with 270 taken from stored plane 90.
                    if (planes.All(p => Math.Abs(p.Key - angle) > Epsilon))
                    {
                        planes.Add(new KeyValuePair<double, int>(angle, i));
                    }
                }
            }

            if (planes.Count == 1)
            {
                return planes;
            }

            planes.Sort((a, b) => a.Key.CompareTo(b.Key));
            var count = planes.Count;
            // Two planes are copied before 0 (shifted by -360) and two after the end (shifted by
            // +360), so the list holds count + 4 entries. With a count of 2 the modulo makes the
            // copies alternate between both planes.
            var extended = new List<KeyValuePair<double, int>>
            {
                new KeyValuePair<double, int>(planes[(count - 2 + count) % count].Key - 360, planes[(count - 2 + count) % count].Value),
                new KeyValuePair<double, int>(planes[count - 1].Key - 360, planes[count - 1].Value)
            };
            extended.AddRange(planes);
            extended.Add(new KeyValuePair<double, int>(planes[0].Key + 360, planes[0].Value));
            extended.Add(new KeyValuePair<double, int>(planes[1 % count].Key + 360, planes[1 % count].Value));
            return extended;
        }

        private static double Linear(double x, double x0, double x1, double y0, double y1)
        {
            // The stored values come back exactly at the stored angles.
            if (x == x1 || Math.Abs(x1 - x0) < Epsilon)
            {
                // Two angles closer than Epsilon would divide by almost zero, so the first value
                // is returned instead.
                return x == x1 ? y1 : y0;
            }

            return y0 + (y1 - y0) * (x - x0) / (x1 - x0);
        }

        private static double Quadratic(double x, double x0, double x1, double x2, double y0, double y1, double y2)
        {
            if (x == x0 || x == x1 || x == x2)
            {
                return x == x0 ? y0 : x == x1 ? y1 : y2;
            }

            // This is the three-point Lagrange form: the parabola through the three given points,
            // evaluated at x.
            return y0 * (x - x1) * (x - x2) / ((x0 - x1) * (x0 - x2))
                   + y1 * (x - x0) * (x - x2) / ((x1 - x0) * (x1 - x2))
                   + y2 * (x - x0) * (x - x1) / ((x2 - x0) * (x2 - x1));
        }
    }
}
