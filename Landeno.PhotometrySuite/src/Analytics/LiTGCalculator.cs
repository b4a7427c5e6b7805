using System;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Analytics
{
    /// <summary>
    /// Luminance by the LiTG method: the intensity divided by the luminous area as it is seen from
    /// the direction, its bottom face and its four side faces projected.
    /// </summary>
    internal sealed class LiTGCalculator : ILiTGMethod
    {
        public double GetLuminance(ILightEmittingObject leo, double c, double g, double flux, bool quadratic)
        {
            var intensity = leo.LightDistribution.GetIntensity(c, g, quadratic) * flux / 1000;
            var cRad = c * Math.PI / 180;
            var gRad = g * Math.PI / 180;
            double bottom, sides;
            if (leo.LuminousWidth <= 0)
            {
                // Round: the diameter is the length, the side is a cylinder.
                bottom = Math.PI * leo.LuminousLength * leo.LuminousLength / 4;
                sides = leo.LuminousLength * (leo.LuminousHeightC0 + leo.LuminousHeightC90
                                              + leo.LuminousHeightC180 + leo.LuminousHeightC270) / 4;
            }
            else
            {
                bottom = leo.LuminousLength * leo.LuminousWidth;
                sides = leo.LuminousHeightC0 * leo.LuminousWidth * Math.Max(0, Math.Cos(cRad))
                        + leo.LuminousHeightC90 * leo.LuminousLength * Math.Max(0, Math.Sin(cRad))
                        + leo.LuminousHeightC180 * leo.LuminousWidth * Math.Max(0, -Math.Cos(cRad))
                        + leo.LuminousHeightC270 * leo.LuminousLength * Math.Max(0, -Math.Sin(cRad));
            }

            // mm² to m².
            var area = (bottom * Math.Abs(Math.Cos(gRad)) + sides * Math.Sin(gRad)) / 1e6;
            return area > 1e-12 ? intensity / area : 0;
        }
    }

    /// <summary>
    /// Creates the suite's calculators.
    /// </summary>
    public static class Module
    {
        public static ILiTGMethod CreateLiTGCalculator() => new LiTGCalculator();
    }
}

namespace Landeno.PhotometrySuite.Analytics.Public
{
    public interface ILiTGMethod
    {
        /// <summary>
        /// The luminance in cd/m² seen from C and gamma (degrees) when the lamps give the flux (lm).
        /// 0 when the luminous area has no size.
        /// </summary>
        double GetLuminance(ILightEmittingObject leo, double c, double g, double flux, bool quadratic);
    }
}
