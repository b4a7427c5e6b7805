using System;
using System.Linq;

using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// An immutable triple of doubles; the fields are readonly and set only by the constructor, so
    /// a value never changes after construction.
    /// </summary>
    public readonly struct UVT
    {
        public readonly double U;
        public readonly double V;
        public readonly double T;
        public UVT(double u, double v, double t)
        {
            U = u;
            V = v;
            T = t;
        }
    }

    /// <summary>
    /// Every member is virtual and returns a neutral default, so a subclass overrides only what it
    /// actually supports and inherits harmless behaviour for the rest.
    /// </summary>
    public abstract class EulumdatBase : IEulumdat
    {
        /// <summary>
        /// Each indexed property is assigned only if its getter still yields null, so a subclass
        /// whose override already returns an object keeps that object instead of the default
        /// wrapper.
        /// </summary>
        protected EulumdatBase()
        {
            if (this.NrLamps == null) {this.NrLamps = new VoidedIndexedProperty();}
            if (this.LampType == null) {this.LampType = new VoidedIndexedProperty();}
            if (this.TotalFlux == null) {this.TotalFlux = new VoidedIndexedProperty();}
            if (this.LampColor == null) {this.LampColor = new VoidedIndexedProperty();}
            if (this.ColorIndex == null) {this.ColorIndex = new VoidedIndexedProperty();}
            if (this.TotalLoad == null) {this.TotalLoad = new VoidedIndexedProperty();}
            // get_I is passed as a method group bound to this object, so the wrapper dispatches to
            // a subclass override of get_I rather than to the zero-returning base version.
            if (this.I == null) { this.I = new ReadOnlyObjectIndexProperty<double,double,LDTInterpolation,double>(get_I); }
        }

        /// <summary>
        /// The setter discards the value, so setting Manufacturer and then reading it back still
        /// gives an empty string; the same write-then-read behaviour holds for every scalar
        /// property here.
        /// </summary>
        public virtual string Manufacturer
        {
            get => String.Empty;
            set {}
        }
        /// <summary>
        /// Without an override, Type reads as point based and Symmetry as no symmetry, regardless
        /// of what was assigned.
        /// </summary>
        public virtual LDTType Type
        {
            get => LDTType.LDTTY_POINT_BASED;
            set {}
        }
        public virtual LDTSymmetry Symmetry
        {
            get => LDTSymmetry.LDTSYM_NOSYM;
            set {}
        }
        /// <summary>
        /// The zero counts agree with get_CPlanes and get_GAngles, which also report zero entries,
        /// so a caller sizing buffers from these counts allocates nothing.
        /// </summary>
        public virtual int NrCPlanes
        {
            get => 0;
            set {}
        }
        public virtual double DeltaC
        {
            get => 0.0d;
            set {}
        }
        public virtual int NrGAngles
        {
            get => 0;
            set {}
        }
        public virtual double DeltaG
        {
            get => 0.0d;
            set {}
        }
        public virtual string MeasureProtocol
        {
            get => String.Empty;
            set {}
        }
        public virtual string LumName
        {
            get => String.Empty;
            set {}
        }
        public virtual string LumNr
        {
            get => String.Empty;
            set {}
        }
        public virtual string Filename
        {
            get => String.Empty;
            set {}
        }
        public virtual string DateOperator
        {
            get => String.Empty;
            set {}
        }
        public virtual double Length
        {
            get => 0.0d;
            set {}
        }
        public virtual double Width
        {
            get => 0.0d;
            set {}
        }
        public virtual double Height
        {
            get => 0.0d;
            set {}
        }
        public virtual double LumLength
        {
            get => 0.0d;
            set {}
        }
        public virtual double LumWidth
        {
            get => 0.0d;
            set {}
        }
        public virtual double LumHeightC0
        {
            get => 0.0d;
            set {}
        }
        public virtual double LumHeightC90
        {
            get => 0.0d;
            set {}
        }
        public virtual double LumHeightC180
        {
            get => 0.0d;
            set {}
        }
        public virtual double LumHeightC270
        {
            get => 0.0d;
            set {}
        }
        public virtual double EtaBelow
        {
            get => 0.0d;
            set {}
        }
        public virtual double Eta
        {
            get => 0.0d;
            set {}
        }
        public virtual double OBFactor
        {
            get => 0.0d;
            set {}
        }
        public virtual double MeasureTilt
        {
            get => 0.0d;
            set {}
        }
        public virtual int NrStdEquipments
        {
            get => 0;
            set {}
        }

        /// <summary>
        /// The index is not range-checked; any value, including a negative one, returns 0.
        /// </summary>
        public virtual int get_NrLamps(int index)
        {
            return 0;
        }
        public virtual void set_NrLamps(int index, int pVal)
        {

        }
        /// <summary>
        /// The setter is protected, so outside code can read the wrapper but cannot replace it; the
        /// constructor supplies the default.
        /// </summary>
        public virtual IIndexProperty<int,int> NrLamps { get; protected set; }

        public virtual string get_LampType(int index)
        {
            return String.Empty;
        }
        public virtual void set_LampType(int index, string pVal)
        {

        }
        public virtual IIndexProperty<int, string> LampType { get; protected set; }

        public virtual double get_TotalFlux(int index)
        {
            return 0.0d;
        }
        public virtual void set_TotalFlux(int index, double pVal)
        {

        }
        public virtual IIndexProperty<int, double> TotalFlux { get; protected set; }

        public virtual string get_LampColor(int index)
        {
            return String.Empty;
        }
        public virtual void set_LampColor(int index, string pVal)
        {
            
        }
        public virtual IIndexProperty<int, string> LampColor { get; protected set; }

        public virtual int get_ColorIndex(int index)
        {
            return 0;
        }
        public virtual void set_ColorIndex(int index, int pVal)
        {
            
        }
        public virtual IIndexProperty<int, int> ColorIndex { get; protected set; }

        public virtual double get_TotalLoad(int index)
        {
            return 0.0d;
        }
        public virtual void set_TotalLoad(int index, double pVal)
        {
            
        }
        public virtual IIndexProperty<int, double> TotalLoad { get; protected set; }

        /// <summary>
        /// Each call hands out a new zero-length array, so callers get an empty array rather than
        /// null and can iterate it directly.
        /// </summary>
        public virtual void get_Drr(out double[] pVal)
        {
            pVal = new double[0];
        }
        public virtual void put_Drr(double[] newVal)
        {

        }

        /// <summary>
        /// Output only values of pnPlanes and pnPlanes.data as array reference should be allocated from the native side.
        /// </summary>
        public virtual void get_CPlanes(out int pnPlanes, System.IntPtr ppPlanes)
        {
            // Reports zero planes and writes zero into the caller's slot. ppPlanes must point to
            // writable memory, because Marshal.WriteIntPtr writes through it.
            pnPlanes = 0;
            System.Runtime.InteropServices.Marshal.WriteIntPtr(ppPlanes, IntPtr.Zero);
        }

        /// <summary>
        /// The input is ignored; pPlanes would be the first element of the caller's buffer and
        /// nPlanes its length.
        /// </summary>
        public virtual void put_CPlanes(int nPlanes, ref double pPlanes)
        {
            
        }

        /// <summary>
        /// This follows the same contract as get_CPlanes: the count comes back as 0, and a null
        /// pointer is written into the pointer-sized slot that ppAngles addresses.
        /// </summary>
        public virtual void get_GAngles(out int pnAngles, System.IntPtr ppAngles)
        {
            pnAngles = 0;
            System.Runtime.InteropServices.Marshal.WriteIntPtr(ppAngles, IntPtr.Zero);
        }

        public virtual void put_GAngles(int nAngles, ref double pAngles)
        {
            
        }

        /// <summary>
        /// nint and IntPtr are the same type; both counts are reported as 0, so the caller sees an
        /// empty C-plane by gamma-angle grid and a null data pointer.
        /// </summary>
        public virtual void get_IValues(out int pnCPlanes, out int pnGAngles, nint ppValues)
        {
            pnCPlanes = 0;
            pnGAngles = 0;
            System.Runtime.InteropServices.Marshal.WriteIntPtr(ppValues, IntPtr.Zero);
        }

        public virtual void put_IValues(int nValues, ref double pValues)
        {
            
        }

        public virtual double get_I(double dC, double dG, LDTInterpolation Interpolation)
        {
            return 0.0d;
        }
        public virtual IReadOnlyIndexProperty<double, double, LDTInterpolation, double> I { get; protected set; }

        public virtual void get_HalfValueAngles(out int pnAngles, System.IntPtr ppAngles)
        {
            pnAngles = 0;
            System.Runtime.InteropServices.Marshal.WriteIntPtr(ppAngles, IntPtr.Zero);
        }

        public virtual void put_HalfValueAngles(int nAngles, ref double pAngles)
        {
            
        }

        /// <summary>
        /// IMax, CIMax and GIMax all read as 0 and discard writes; they are consistent with an
        /// empty intensity table.
        /// </summary>
        public virtual double IMax
        {
            get => 0.0d;
            set {}
        }

        public virtual double CIMax
        {
            get => 0.0d;
            set {}
        }

        public virtual double GIMax
        {
            get => 0.0d;
            set {}
        }
    }

    internal static class EnumExtensions
    {
        /// <summary>
        /// Only the four listed formats map to their library singletons; any other PictureFormat
        /// value reaches the default branch and throws ArgumentException.
        /// </summary>
        internal static SixLabors.ImageSharp.Formats.IImageFormat ToImageFormat(this PictureFormat format)
        {
            SixLabors.ImageSharp.Formats.IImageFormat result;

            switch (format)
            {
                case PictureFormat.PF_BMP:
                {
                    result = SixLabors.ImageSharp.Formats.Bmp.BmpFormat.Instance;
                    break;
                }

                case PictureFormat.PF_GIF:
                {
                    result = SixLabors.ImageSharp.Formats.Gif.GifFormat.Instance;
                    break;
                }

                case PictureFormat.PF_JPG:
                {
                    result = SixLabors.ImageSharp.Formats.Jpeg.JpegFormat.Instance;
                    break;
                }

                case PictureFormat.PF_PNG:
                {
                    result = SixLabors.ImageSharp.Formats.Png.PngFormat.Instance;
                    break;
                }

                default:
                {
                    throw new ArgumentException("The given value is out of range");
                }
            }

            return result;
        }

        /// <summary>
        /// Only three formats are handled here, so PF_GIF is accepted by ToImageFormat but throws
        /// ArgumentException from this method, as does any unlisted value.
        /// </summary>
        internal static Landeno.PhotometrySuite.Gfx.Factory.GfxFormat ToGfxFormat(this PictureFormat format)
        {
            Landeno.PhotometrySuite.Gfx.Factory.GfxFormat result;

            switch (format)
            {
                case PictureFormat.PF_BMP:
                {
                    result = Landeno.PhotometrySuite.Gfx.Factory.GfxFormat.GF_BMP;
                    break;
                }
                case PictureFormat.PF_JPG:
                {
                    result = Landeno.PhotometrySuite.Gfx.Factory.GfxFormat.GF_JPG;
                    break;
                }

                case PictureFormat.PF_PNG:
                {
                    result = Landeno.PhotometrySuite.Gfx.Factory.GfxFormat.GF_PNG;
                    break;
                }

                default:
                {
                    throw new ArgumentException("The given value is out of range");
                }
            }

            return result;
        }

        /// <summary>
        /// Rectangle maps to Square, Circle to Disc and Ring to Ring; any other shape throws
        /// ArgumentException.
        /// </summary>
        internal static UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape ToLeoShape(this M3DToolBox.Abstract.Enums.Shape2D shape)
        {
            UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape result;

            switch (shape)
            {
                case M3DToolBox.Abstract.Enums.Shape2D.Circle:
                {
                    result = UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Disc;
                    break;
                }

                case M3DToolBox.Abstract.Enums.Shape2D.Rectangle:
                {
                    result = UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Square;
                    break;
                }

                case M3DToolBox.Abstract.Enums.Shape2D.Ring:
                {
                    result = UnifiedLuminaireDataTools.Abstract.LightEmittingObj.LightEmittingPartShape.Ring;
                    break;
                }

                default:
                {
                    throw new ArgumentException("The given value is out of range");
                }
            }

            return result;
        }

        /// <summary>
        /// Enum.IsDefined accepts a value only if it equals a declared member, so an unnamed
        /// combination of flags is rejected. Enum.IsDefined itself throws ArgumentException if T2
        /// is not the enum's underlying type, for example a long passed for an int-based enum.
        /// </summary>
        internal static TEnum ToEnum<TEnum, T2>(this T2 value)
            where TEnum : Enum
            where T2 : struct
        {
            Type type = typeof(TEnum);

            if (Enum.IsDefined(type, value))
            {
                // Enum.ToObject boxes the numeric value as the enum type, and the cast unboxes it
                // to TEnum.
                return (TEnum) Enum.ToObject(type, value);
            }
            else
            {
                throw new ArgumentException("The given value is out of range");
            }
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        ///  Returns the given string argument unchanged.
        /// </summary>
        /// <param name="raw">The string to be checked.</param>
        public static string RemoveInvalidUldChars(this string raw)
        {
            // Because this is an extension method, it can be called on a null string, and it then
            // returns null rather than throwing.
            return raw;
        }
    }
}
