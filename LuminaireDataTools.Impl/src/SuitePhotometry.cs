using System.Linq;
using Landeno.PhotometrySuite.Core.Public;
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// The photometry suite's view of ULD photometry.
    /// </summary>
    internal static class SuitePhotometry
    {
        /// <summary>
        /// A suite light-emitting object with the distribution, the lamp flux and the luminous area (mm)
        /// of the photometry's ULD light-emitting object, if it has one.
        /// </summary>
        public static ILightEmittingObject CreateLightEmittingObject(IPhotometrySuiteFactory factory,
            IUldPhotometricObject photometricObject)
        {
            var leo = photometricObject.UldLightEmittingObject;
            var suiteLeo = factory.CreateLightEmittingObject(factory.CreateLightDistribution(photometricObject.CAngles,
                photometricObject.GAngles, photometricObject.IntensityValues, photometricObject.Symmetry,
                Flux(leo), leo?.IsAbsolutePhotometry ?? false));
            if (leo != null)
            {
                suiteLeo.LuminousLength = leo.Size.Y * 1000;
                suiteLeo.LuminousWidth = leo.Shape2D == LightEmittingPartShape.Point ? 0 : leo.Size.X * 1000;
                suiteLeo.LuminousHeightC0 = leo.HeightC0 * 1000;
                suiteLeo.LuminousHeightC90 = leo.HeightC90 * 1000;
                suiteLeo.LuminousHeightC180 = leo.HeightC180 * 1000;
                suiteLeo.LuminousHeightC270 = leo.HeightC270 * 1000;
            }

            return suiteLeo;
        }

        /// <summary>
        /// The luminous flux of all lamps of the light-emitting object, 0 without one.
        /// </summary>
        public static double Flux(IUldLightEmittingObject leo) => leo?.LampDatas.Sum(l => l.TotalFlux) ?? 0;
    }
}
