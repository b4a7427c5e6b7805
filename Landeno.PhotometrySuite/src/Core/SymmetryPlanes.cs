using System.Collections.Generic;

namespace Landeno.PhotometrySuite.Core
{
    internal static class SymmetryPlanes
    {
        /// <summary>
        /// The angles where a stored C plane's values also hold under the symmetry.
        /// </summary>
        public static IEnumerable<double> Images(double c, Symmetry symmetry)
        {
            yield return c;
            if (symmetry == Symmetry.C0C180 || symmetry == Symmetry.C0C180C90C270)
            {
                yield return -c;
            }

            if (symmetry == Symmetry.C90C270 || symmetry == Symmetry.C0C180C90C270)
            {
                yield return 180 - c;
            }

            if (symmetry == Symmetry.C0C180C90C270)
            {
                yield return 180 + c;
            }
        }

        /// <summary>
        /// The angle in [0, 360); -0 becomes 0.
        /// </summary>
        public static double Normalize(double c)
        {
            c %= 360;
            return c < 0 ? c + 360 : c + 0.0;
        }
    }
}
