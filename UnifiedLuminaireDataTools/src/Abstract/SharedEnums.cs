// The lamp and distribution enums that the ULD object model's COM interfaces and this library share. They were
// declared in the model (Landeno.Ralneren.UnifiedLuminaireData, MiscStructEnums.cs and Enums.cs); they live here,
// in the model's namespace, so that one type serves both the COM interfaces and the library's records.
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public enum LumDistType
    {
        LDT_NONE = 0,
        LDT_DIRECT = 1,
        LDT_INDIRECT = 2,
        /// <summary>
        /// Its own bit (4), not LDT_DIRECT | LDT_INDIRECT, which would be 3.
        /// </summary>
        LDT_DIRECT_INDIRECT = 4,
        LDT_SPOT = 8,
        LDT_FLOODLIGHT = 16
    }

    public enum LampDesignationType
    {
        LAMP_DESIGNATION_UNDEF = 0,
        LAMP_DESIGNATION_ILCOS = 1,
        LAMP_DESIGNATION_ZVEI = 2,
        LAMP_DESIGNATION_MANUFACTURER = 3
    }

    public enum LampDataSource
    {
        LDS_UNKNOWN = 0,
        LDS_USERINPUT = 1,
        LDS_PHOTOMETRICFILE = 2,
        LDS_LUMINAIREPLUGIN = 3,
        LDS_LAMPPLUGIN = 4
    }

    public enum MaintenanceLampType
    {
        /// <summary>
        /// LAMP_UNDEF is -1 and the following members count up implicitly from 0, so
        /// LAMP_HIGH_PRESSURE_SODIUM is 6. Inserting a member renumbers all later ones; the same
        /// applies to MaintenanceLeoType.
        /// </summary>
        LAMP_UNDEF = -1,
        LAMP_MANUF_DATA = 0,
        LAMP_INCANDESCENT_GLS,
        LAMP_FLUORESCENT_TRI_PHOSPHOR,
        LAMP_FLUORESCENT_HALOPHOSPHATE,
        LAMP_MERCURY,
        LAMP_METAL_HALIDE,
        LAMP_HIGH_PRESSURE_SODIUM,
        LAMP_TYPE_USERDEFINED
    }

    public enum EvaluationPowerType
    {
        EPT_KVG,
        EPT_VVG,
        EPT_EVG
    }
}
