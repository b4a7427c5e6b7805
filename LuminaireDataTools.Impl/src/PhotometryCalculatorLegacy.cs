/*
 * Answers intensity and luminance queries for ULD photometry by building suite objects on each
 * call and converting the radian angles to degrees before asking them. Intensity uses the bare
 * distribution, while luminance adds the luminous area and the summed lamp flux through
 * SuitePhotometry.
 */
using System;
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Intensity and luminance of ULD photometry at angles in radians, as the model's legacy interface gives them.
    /// </summary>
    public sealed class PhotometryCalculatorLegacy : IPhotometryCalculatorLegacy
    {
        private readonly IPhotometrySuiteFactory _photometrySuiteFactory = PhotometrySuiteFactory.DefaultInstance;
        private static IPhotometryCalculatorLegacy _defaultInstance;
        public static IPhotometryCalculatorLegacy DefaultInstance =>
            _defaultInstance ?? (_defaultInstance = new PhotometryCalculatorLegacy());

        public double GetIntensityRadianLegacy(IUldPhotometricObject photometricObject, double c, double g,
            InterpolationType interpolation)
        {
            // A new distribution is built on every call; Quadratic selects quadratic
            // interpolation, and every other type passes false.
            return _photometrySuiteFactory.CreateLightDistribution(photometricObject.CAngles, photometricObject.GAngles,
                    photometricObject.IntensityValues, photometricObject.Symmetry)
                .GetIntensity(ToDegrees(c), ToDegrees(g), interpolation == InterpolationType.Quadratic);
        }

        /// <summary>
        /// Uses the lamp flux and luminous area of the photometry's light-emitting object.
        /// </summary>
        public double GetLuminanceRadianLegacy(IUldPhotometricObject photometricObject, double c, double g,
            InterpolationType interpolation)
        {
            // Without a light-emitting object, the flux passed is 0.
            return _photometrySuiteFactory.CreateLiTGCalculator().GetLuminance(
                SuitePhotometry.CreateLightEmittingObject(_photometrySuiteFactory, photometricObject),
                ToDegrees(c), ToDegrees(g), SuitePhotometry.Flux(photometricObject.UldLightEmittingObject),
                interpolation == InterpolationType.Quadratic);
        }

        /// <summary>
        /// For example, π/2 becomes 90 and π becomes 180.
        /// </summary>
        private static double ToDegrees(double radians) => radians * 180 / Math.PI;
    }
}
