/*
 * Computes the luminance of a light-emitting object through the suite's LiTG calculator, wrapping
 * the object's photometry in the same suite object that the other calculators use.
 */
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

namespace LuminaireDataTools.Impl
{
    public sealed class LeoCalculatorLegacy : ILeoCalculatorLegacy
    {
        private readonly IPhotometrySuiteFactory _photometrySuiteFactory = PhotometrySuiteFactory.DefaultInstance;
        private static ILeoCalculatorLegacy _defaultInstance;
        public static ILeoCalculatorLegacy DefaultInstance => _defaultInstance ?? (_defaultInstance = new LeoCalculatorLegacy());

        /// <summary>
        /// The luminance of the light-emitting object's luminous area (LiTG), interpolated linearly.
        /// </summary>
        public double CalculateLuminanceDegreeLegacy(IUldLightEmittingObject leo, double c, double g, double flux)
        {
            // Angles go in as given, in degrees, and the flux comes from the caller rather than
            // from the lamps; false selects linear interpolation.
            return _photometrySuiteFactory.CreateLiTGCalculator().GetLuminance(
                SuitePhotometry.CreateLightEmittingObject(_photometrySuiteFactory, leo.PhotometricObject), c, g, flux, false);
        }
    }
}
