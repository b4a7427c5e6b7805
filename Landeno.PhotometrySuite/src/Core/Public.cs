using System.Collections.Generic;

namespace Landeno.PhotometrySuite.Core.Public
{
    /// <summary>
    /// Luminous intensities over C planes and gamma angles, in cd/klm, with the planes that the
    /// symmetry leaves independent.
    /// </summary>
    public interface ILightDistribution
    {
        /// <summary>The stored C planes, in degrees.</summary>
        double[] CAngles { get; }

        /// <summary>The gamma angles of every plane, in degrees.</summary>
        double[] GAngles { get; }

        /// <summary>Plane after plane: the value of plane c at angle g is [c * GAngles.Length + g].</summary>
        double[] Intensities { get; }

        Symmetry Symmetry { get; }

        bool IsAbsolute { get; }

        /// <summary>
        /// The intensity at C and gamma (degrees), the symmetry unfolded, interpolated linearly or
        /// quadratically between the stored angles. 0 outside the measured gamma range.
        /// </summary>
        double GetIntensity(double c, double g, bool quadratic);
    }

    /// <summary>
    /// A light-emitting object: its distribution and its luminous area (mm).
    /// </summary>
    public interface ILightEmittingObject
    {
        ILightDistribution LightDistribution { get; }

        /// <summary>Length, or diameter when the width is 0.</summary>
        double LuminousLength { get; set; }
        double LuminousWidth { get; set; }
        double LuminousHeightC0 { get; set; }
        double LuminousHeightC90 { get; set; }
        double LuminousHeightC180 { get; set; }
        double LuminousHeightC270 { get; set; }
    }

    /// <summary>
    /// A standard set of lamps (an Eulumdat equipment line group).
    /// </summary>
    public interface IEquipmentMutable
    {
        /// <summary>Negative for absolute photometry.</summary>
        int NumberOfLamps { get; set; }
        string LampType { get; set; }
        double TotalFlux { get; set; }
        string ColorTemperature { get; set; }
        string ColorRenderingIndex { get; set; }
        double Wattage { get; set; }
    }

    /// <summary>
    /// The contents of a photometry file.
    /// </summary>
    public interface IPhotometryData
    {
        ILightEmittingObject LightEmittingObject { get; set; }
        IList<IEquipmentMutable> Equipments { get; }

        string Company { get; set; }
        /// <summary>Eulumdat type indicator Ityp (1 point, rotationally symmetric; 2 linear; 3 point, other).</summary>
        int TypeIndicator { get; set; }
        string MeasurementReport { get; set; }
        string LuminaireName { get; set; }
        string LuminaireNumber { get; set; }

        /// <summary>Luminaire length (or diameter), width and height in mm.</summary>
        double Length { get; set; }
        double Width { get; set; }
        double Height { get; set; }

        /// <summary>Downward flux fraction and light output ratio, in %.</summary>
        double DownwardFluxFraction { get; set; }
        double LightOutputRatio { get; set; }
        double ConversionFactor { get; set; }
        double Tilt { get; set; }

        /// <summary>The ten direct ratios for the room indices 0.6 to 5.</summary>
        double[] DirectRatios { get; set; }
    }
}
