/*
 * Plain data objects for the photometry model and the factory that creates them. PhotometryData
 * holds the header values of a photometry file, a list of lamp sets and one light-emitting object.
 * The light-emitting object pairs a light distribution with its luminous area. Module lets code
 * outside the assembly create these objects through the public interfaces without seeing the
 * internal types.
 */
using System.Collections.Generic;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Core
{
    internal sealed class LightEmittingObject : ILightEmittingObject
    {
        public LightEmittingObject(ILightDistribution lightDistribution)
        {
            LightDistribution = lightDistribution;
        }

        /// <summary>
        /// Set once in the constructor. The dimensions below stay writable, so a parser can fill
        /// them in after creating the object.
        /// </summary>
        public ILightDistribution LightDistribution { get; }
        public double LuminousLength { get; set; }
        public double LuminousWidth { get; set; }
        public double LuminousHeightC0 { get; set; }
        public double LuminousHeightC90 { get; set; }
        public double LuminousHeightC180 { get; set; }
        public double LuminousHeightC270 { get; set; }
    }

    internal sealed class Equipment : IEquipmentMutable
    {
        /// <summary>
        /// Negative counts mark absolute photometry. The Eulumdat parser sets IsAbsolute from this
        /// sign.
        /// </summary>
        public int NumberOfLamps { get; set; }
        public string LampType { get; set; }
        public double TotalFlux { get; set; }
        public string ColorTemperature { get; set; }
        public string ColorRenderingIndex { get; set; }
        public double Wattage { get; set; }
    }

    internal sealed class PhotometryData : IPhotometryData
    {
        public ILightEmittingObject LightEmittingObject { get; set; }
        /// <summary>
        /// Created empty along with the object and never replaced; lamp sets are added to it.
        /// </summary>
        public IList<IEquipmentMutable> Equipments { get; } = new List<IEquipmentMutable>();
        public string Company { get; set; } = string.Empty;
        /// <summary>
        /// The defaults are type indicator 1, conversion factor 1, empty text fields and ten zero
        /// direct ratios.
        /// </summary>
        public int TypeIndicator { get; set; } = 1;
        public string MeasurementReport { get; set; } = string.Empty;
        public string LuminaireName { get; set; } = string.Empty;
        public string LuminaireNumber { get; set; } = string.Empty;
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double DownwardFluxFraction { get; set; }
        public double LightOutputRatio { get; set; }
        public double ConversionFactor { get; set; } = 1;
        public double Tilt { get; set; }
        /// <summary>
        /// Holds ten values, one per room index. The exporter writes 0 for any entry past the end
        /// of the array.
        /// </summary>
        public double[] DirectRatios { get; set; } = new double[10];
    }

    /// <summary>
    /// Creates the suite's photometry objects.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// Returns data with default values and no light-emitting object. LdtExport throws until
        /// one is assigned.
        /// </summary>
        public static IPhotometryData CreatePhotometryData(LorReturnMode lorReturnMode) => new PhotometryData();

        public static IPhotometryData CreatePhotometryData(ILightEmittingObject lightEmittingObject,
            LorReturnMode lorReturnMode) =>
            new PhotometryData { LightEmittingObject = lightEmittingObject };

        /// <summary>
        /// Intensities in cd/klm, plane after plane over the C planes the symmetry leaves independent.
        /// </summary>
        public static ILightDistribution CreateLightDistribution(string name, double[] cAngles, double[] gAngles,
            double[] intensities, Symmetry symmetry, double flux, bool isAbsolute) =>
            new LightDistribution(cAngles, gAngles, intensities, symmetry, isAbsolute);

        public static ILightEmittingObject CreateLightEmittingObject(ILightDistribution lightDistribution) =>
            new LightEmittingObject(lightDistribution);

        /// <summary>
        /// The colour rendering index is stored as text via the integer's ToString. The IES parser
        /// passes 0 here, which becomes "0".
        /// </summary>
        public static IEquipmentMutable CreateEquipment(int numberOfLamps, string lampType, double totalFlux,
            string colorTemperature, int colorRenderingIndex, double wattage) =>
            new Equipment
            {
                NumberOfLamps = numberOfLamps,
                LampType = lampType,
                TotalFlux = totalFlux,
                ColorTemperature = colorTemperature,
                ColorRenderingIndex = colorRenderingIndex.ToString(),
                Wattage = wattage
            };
    }
}
