/*
 * Double comparison helpers that test absolute closeness against a fixed tolerance.
 */
using System;

namespace Landeno.Ralneren.UnifiedLuminaireData.Extensions
{
    internal static class MathExtensions
    {
        private const double Epsilon = 2.220446049250313e-15; //Ten times the machine epsilon of double


        internal static bool IsEqualTo(this double v1, double v2)
        {
            return Math.Abs(v1 - v2) < Epsilon;
        }

        /// <summary>
        /// The tolerance is absolute and the test strict, so a difference exactly equal to eps does
        /// not count as zero.
        /// </summary>
        internal static bool IsZero(this double v1, double eps = Epsilon)
        {
            return Math.Abs(v1) < eps;
        }
    }
}
