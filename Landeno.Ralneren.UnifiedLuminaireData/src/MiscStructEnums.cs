/*
 * Declares enum codes and sequentially laid-out interop structs. Some enums are flag-like, with
 * composite members that are sums of single bits, and others are plain sequential codes. In the
 * structs, field order, packing and marshaling attributes fix the native memory layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// MV_IES is 16 + 2 + 4 = 22, so it also sets the geometry and LEO size bits, and
    /// HasFlag(MV_IES) is true only when all three bits are present.
    /// </summary>
    [Flags]
    public enum MissingValues
    {
        MV_NONE = 0,
        MV_LAMP = 1,
        MV_SIZE_GEOMETRY = 2,
        MV_SIZE_LEO = 4,
        MV_FLUX = 8,
        MV_IES = 16 + MV_SIZE_GEOMETRY + MV_SIZE_LEO
    }

    /// <summary>
    /// The values are single bits but the enum is not marked [Flags], so a combination such as 3
    /// prints as a number rather than as joined names.
    /// </summary>
    public enum ShapeCode3D
    {
        SC3_NONE = 0,
        SC3_QUADER = 1,
        SC3_VERTICAL_CYLINDER = 2,
        SC3_HORIZONTAL_CYLINDER = 4,
        SC3_SPHERE = 8,
        SC3_CONE = 16,
        SC3_HORIZONTAL_CYLINDER_X = 32,
        SC3_HORIZONTAL_CONE_Y = 64,
        SC3_HORIZONTAL_CONE_X = 128
    }

    public enum ShapeCode2D
    {
        SC2_NONE = 0,
        SC2_RECTANGLE,
        SC2_CIRCLE
    }

    public enum PictureFormat
    {
        PF_WMF = 0,
        PF_BMP = 1,
        PF_PNG = 2,
        PF_JPG = 3,
        PF_EMF = 4,
        PF_GIF = 5,
        PF_TIF = 6
    }

    public enum LampUpdateFlags
    {
        LUF_NONE = 0,
        LUF_ADD = 1,
        LUF_REMOVE = 2,
        LUF_REPLACE = 3
    }

    /// <summary>
    /// Composites are sums of bits: MT_WALL = 4 + 64 = 68, MT_FLOOR = 2 + 128 = 130, MT_INDOOR =
    /// 255, MT_PYLON = 768, MT_CEILING = 1 + 8 + 16 + 1024 + 2048 = 3097 and MT_OUTDOOR = 3840.
    /// MT_CEILING and MT_OUTDOOR share the 1024 and 2048 bits, so a test like (value &amp;
    /// MT_OUTDOOR) != 0 also matches values from MT_CEILING.
    /// </summary>
    public enum MountingType
    {
        MT_NONE = 0,
        MT_SURFACEMOUNTED = 1,
        MT_STANDING = 2,
        MT_WALLMOUNTED = 4,
        MT_RECESSED = 8,
        MT_PENDANT = 16,
        MT_TABLESTANDING = 32,
        /// <summary>
        /// Aliases share a value with another member, here 32 with MT_TABLESTANDING, so ToString on
        /// such a value may return either name.
        /// </summary>
        MT_WORKINGPLANE = MT_TABLESTANDING,
        MT_WALLRECESSED = 64,
        MT_WALL = MT_WALLMOUNTED + MT_WALLRECESSED,
        MT_FLOORRECESSED = 128,
        MT_FLOOR = MT_STANDING + MT_FLOORRECESSED,
        MT_INDOOR = MT_SURFACEMOUNTED + MT_STANDING + MT_WALLMOUNTED + MT_RECESSED + MT_PENDANT + MT_TABLESTANDING +
                    MT_WALLRECESSED + MT_FLOORRECESSED,
        MT_PYLON_ANNEXE = 256,
        MT_PYLON_TOP = 512,
        MT_PYLON = MT_PYLON_TOP + MT_PYLON_ANNEXE,
        MT_CABLESPANNED = 0x400,
        MT_FLOODLIGHT = 2048,
        MT_LAST = MT_FLOODLIGHT,
        MT_CEILING = MT_SURFACEMOUNTED + MT_RECESSED + MT_PENDANT + MT_CABLESPANNED + MT_FLOODLIGHT,
        MT_OUTDOOR = MT_FLOODLIGHT + MT_PYLON + MT_CABLESPANNED,
        MOUNTTYPE_FLOOR = MT_FLOOR,
        MOUNTTYPE_WALL = MT_WALL,
        MOUNTTYPE_CEILING_ANY = MT_CEILING,
        MOUNTTYPE_POLE = MT_PYLON,
        MOUNTTYPE_STANDING = MT_STANDING,
        MOUNTTYPE_WORKINGPLANE = MT_WORKINGPLANE,
        MOUNTTYPE_SURFACE = MT_SURFACEMOUNTED
    }

    public enum ReferencePlane
    {
        RP_NONE = 0,
        RP_CEILING = 1,
        RP_FLOOR = 2,
        RP_WORKINGPLANE = 4,
        RP_WALL = 8,
        RP_PYLON = 16
    }

    public enum _LuminaireType
    {
        LT_NONE = 0,
        LT_INTERIOR = 1,
        LT_EXTERIOR = 2
    }

    public enum StrategyOrientationOffset
    {
        SOO_0 = 0,
        SOO_90,
        SOO_180,
        SOO_270
    }

    public enum StrategyCheckerPositionIndex
    {
        SCPI_TOPLEFT = 0,
        SCPI_TOPRIGHT,
        SCPI_BOTTOMLEFT,
        SCPI_BOTTOMRIGHT
    }

    public enum StrategyVerticalAreaOrientationType
    {
        SVAOT_AUTOMATIC = 0,
        SVAOT_MANUAL
    }

    public enum StrategyDirectAreaOrientationType
    {
        SDAOT_FIRST_LEADER = 0,
        SDAOT_SECOND_LEADER,
        SDAOT_MANUAL
    }

    public enum MaintenanceLeoType
    {
        /// <summary>
        /// LEO_UNDEF is -1 and the rest count up from 0, so LEO_TYPE_USERDEFINED is 7.
        /// </summary>
        LEO_UNDEF = -1,
        LEO_MANUF_DATA = 0,
        LEO_BARELAMP_BATTEN,
        LEO_OPEN_TOP_REFLECTOR,
        LEO_CLOSED_TOP_REFLECTOR,
        LEO_ENCLOSED_IP2X,
        LEO_DUSTPROOF_IP5X,
        LEO_INDIRECT_UPLIGHT,
        LEO_TYPE_USERDEFINED
    }

    public enum LDTSymmetry
    {
        LDTSYM_NOSYM = 0,
        LDTSYM_ROTSYM = 1,
        LDTSYM_C0C180 = 2,
        LDTSYM_C90C270 = 3,
        LDTSYM_C0C90 = 4
    }

    /// <summary>
    /// There is no member for 0, so default(LDTType) is an unnamed value; LDTTY_POINT_BASED is an
    /// alias of 3.
    /// </summary>
    public enum LDTType
    {
        LDTTYPE_POINT_ROTSYM = 1,
        LDTTYPE_LINE = 2,
        LDTTYPE_POINT_NOROTSYM = 3,
        LDTTY_POINT_BASED = LDTTYPE_POINT_NOROTSYM
    }

    public enum LDTInterpolation
    {
        LDTINTERPOL_LINEAR = 0,
        LDTINTERPOL_QUADRATIC = 1
    }

    public enum tagSpectrumType
    {
        GenericSpectrum = 0,
        EmissionSpectrum,
        BlackBodySpectrum,
        ModifyingSpectrum,
        SPECTRUMTYPE_LED
    }

    /// <summary>
    /// Numbering starts at 1, so TextureParamSpectrum is 2 and 0 has no name.
    /// </summary>
    public enum tagTextureParamType
    {
        TextureParamMaterial = 1,
        TextureParamSpectrum
    }

    public enum TimeStamp
    {
        DEFAULT_TIMESTAMP = 0x20000101
    }

    public enum tagJointRotationOrder
    {
        RotationOrderXYZ = 0,
        RotationOrderXZY = 1,
        RotationOrderYXZ = 2,
        RotationOrderYZX = 3,
        RotationOrderZXY = 4,
        RotationOrderZYX = 5
    }

    /// <summary>
    /// Only the 64-bit QuadPart is declared, so the struct is 8 bytes wide.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _LARGE_INTEGER
    {
        public long QuadPart;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _ULARGE_INTEGER
    {
        public ulong QuadPart;
    }

    /// <summary>
    /// Pack = 4 lets 8-byte fields start on 4-byte boundaries: in a 64-bit process pwcsName is an
    /// 8-byte pointer, Type sits at offset 8 and cbSize at 12 instead of 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagSTATSTG
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwcsName;

        public uint Type;
        public _ULARGE_INTEGER cbSize;
        public _FILETIME mtime;
        public _FILETIME ctime;
        public _FILETIME atime;
        public uint grfMode;
        public uint grfLocksSupported;
        public Guid clsid;
        public uint grfStateBits;
        public uint reserved;
    }

    /// <summary>
    /// With Pack = 4, ColorTemperature is at offset 0, Type at 8 and the inline doubles at 12,
    /// giving 12 + 361 × 8 = 2900 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _SPECTRUM
    {
        public double ColorTemperature;
        public tagSpectrumType Type;

        /// <summary>
        /// ByValArray copies the values inline rather than as a pointer, and a managed array
        /// shorter than 361 elements cannot be marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 361)]
        public double[] Values;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagVec3D
    {
        public double m_X;
        public double m_Y;
        public double m_Z;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _RTable
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Name;

        public double Q0;
        public double UserQ0;
        public int NumTan;
        public int NumBeta;
        /// <summary>
        /// These three nint fields are raw native addresses that the marshaler passes unchanged, so
        /// the memory behind them is read or allocated separately.
        /// </summary>
        public nint TanValues;
        public nint BetaValues;
        public nint Values;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct LampSelectionData
    {
        public int ParamsVersion;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string LampType;

        public LampDesignationType DesignationType;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string Manufacturer;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string SocketType;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string BallastType;

        public double Power;
        public double Voltage;
    }
}
