using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

namespace UnifiedLuminaireDataTools.Abstract.Photometry
{
    /// <summary>
    /// The light distribution of a light-emitting object: C planes and gamma angles in degrees,
    /// intensities in cd/klm (C-major, IntensityValues[c * GAngles.Length + g]), and the values
    /// that depend on them.
    /// </summary>
    public interface IUldPhotometricObject
    {
        string Name { get; set; }
        string Manufacturer { get; set; }
        string Url { get; set; }
        string MeasureProtocol { get; set; }
        double MeasureTilt { get; set; }
        LdtSymmetry Symmetry { get; set; }
        double CorrectionFactor { get; set; }

        double[] CAngles { get; set; }
        double[] GAngles { get; set; }
        double CIncrement { get; set; }
        double GIncrement { get; set; }
        double[] IntensityValues { get; set; }
        double[] LuminanceValues { get; set; }

        double IMax { get; set; }
        double CIMax { get; set; }
        double GIMax { get; set; }
        double LuminanceMax { get; set; }
        double CLuminanceMax { get; set; }
        double GLuminanceMax { get; set; }
        /// <summary>Half-value angles of the C0, C90, C180 and C270 planes.</summary>
        double[] HalfValueAngles { get; set; }
        /// <summary>Direct ratios for the room indices 0.6, 0.8, 1, 1.25, 1.5, 2, 2.5, 3, 4, 5.</summary>
        double[] DirectRatios { get; set; }
        double Eta { get; set; }
        double EtaAbove { get; set; }
        double EtaBelow { get; set; }
        double CutoffAbove { get; }
        double CutoffBelow { get; }

        IUldLightEmittingObject UldLightEmittingObject { get; set; }

        void CalculateIntensitiesDependentParameters();
    }

    /// <summary>
    /// Eulumdat symmetry indicator Isym; the same numbers as the model's LDTSymmetry.
    /// </summary>
    public enum LdtSymmetry
    {
        NoSymmetry = 0,
        RotationalSymmetry = 1,
        C0C180 = 2,
        C90C270 = 3,
        C0C90 = 4
    }

    /// <summary>
    /// Same numbers as the model's LDTInterpolation.
    /// </summary>
    public enum InterpolationType
    {
        Linear = 0,
        Quadratic = 1
    }
}
