// ReSharper disable once CheckNamespace

using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Landeno.PhotometrySuite.Gfx.Factory;
using JetBrains.Annotations;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;
using M3DToolBoxLegacy.Impl;
using M3DToolBoxLegacy.Impl.Exceptions;
using M3DToolBoxLegacy.Impl.Utils;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Impl.Photometry;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    #region Implementation IPhotometricObj (v3)

    /// <summary>
    /// I/O interface for photometric and meta information about a light with spatial light distribution (Type B).
    /// </summary>
    public class PhotometricObj :EulumdatBase, IPhotometricObj3, IPhotometricObj2, IPhotometricObj, IPhotometricObjDisp4, IPhotometricObjDisp3,
        IPhotometricObjDisp2, IPhotometricObjDisp, IEquatable<PhotometricObj>
    {
        /// <summary>
        /// Parser used by LoadFile and LoadFromSafearray to fill UldPhotometricObject from a file
        /// path or from raw bytes. The constructor falls back to UldCreator.DefaultInstance when it
        /// is given null.
        /// </summary>
        private readonly IUldCreator _uldCreator;
        /// <summary>
        /// Computes interpolated intensity and luminance for get_I and get_Luminance.
        /// PhotometricObj only converts the interpolation code and passes its data object through.
        /// </summary>
        private readonly IPhotometryCalculatorLegacy _calculator;
        /// <summary>
        /// Backing data object that nearly every property reads from and writes to. It is assigned
        /// only in the constructor, and both equality and the hash code are derived from it alone.
        /// </summary>
        internal readonly IUldPhotometricObject UldPhotometricObject;
        
        IReadOnlyIndexProperty<double, double, int, double> _i;

        /// <summary>
        /// Two wrappers are equal when they are the same instance or when their backing data
        /// objects compare equal. Two wrappers over one data object are therefore equal.
        /// </summary>
        public bool Equals(PhotometricObj other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(UldPhotometricObject, other.UldPhotometricObject);
        }

        /// <summary>
        /// Any argument that is not a PhotometricObj, including null, gives false. Otherwise the
        /// call defers to the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is PhotometricObj other && Equals(other);
        }

        /// <summary>
        /// Uses the same backing object as Equals, so wrappers that compare equal also produce
        /// equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return UldPhotometricObject.GetHashCode();
        }

        /// <summary>
        /// Reference checks come first, so two nulls compare equal and a single null compares
        /// unequal without Equals ever being called on null.
        /// </summary>
        public static bool operator ==(PhotometricObj left, PhotometricObj right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null))
            {
                return false;
            }

            if (ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(PhotometricObj left, PhotometricObj right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Each null argument is replaced by a default: a fresh data object, the default parser and
        /// the default calculator. The light emitting object may stay null, and every member that
        /// needs it then throws "LEO is NULL" until LightEmittingObj is assigned. Here it is stored
        /// without copying its UldLightEmittingObject into the data object, which the
        /// LightEmittingObj setter does.
        /// </summary>
        internal PhotometricObj([CanBeNull] IUldPhotometricObject uldPhotometricObject,
            [CanBeNull] ILightEmittingObj lightEmittingObj, [CanBeNull] IUldCreator uldCreator,
            [CanBeNull] IPhotometryCalculatorLegacy calculator)
        {
            UldPhotometricObject = uldPhotometricObject ?? new UldPhotometricObject();
            _uldCreator = uldCreator ?? UldCreator.DefaultInstance;
            _calculator = calculator ?? PhotometryCalculatorLegacy.DefaultInstance;
            
            // Each indexed property pairs a get_/set_ method from this class, so the index checks
            // and side effects in those methods also apply when the property is used.
            Drr = new DefaultIndexedProperty<int, double>(get_Drr, set_Drr);
            I = new ReadOnlyObjectIndexProperty<double, double, LDTInterpolation, double>(get_I);
            _i = new ReadOnlyObjectIndexProperty<double, double, int, double>(get_I);
            NrLamps = new DefaultIndexedProperty<int, int>(get_NrLamps, set_NrLamps);
            LampType = new DefaultIndexedProperty<int, string>(get_LampType, set_LampType);
            TotalFlux = new DefaultIndexedProperty<int, double>(get_TotalFlux, set_TotalFlux);
            LampColor = new DefaultIndexedProperty<int, string>(get_LampColor, set_LampColor);
            ColorIndex = new DefaultIndexedProperty<int, int>(get_ColorIndex, set_ColorIndex);
            TotalLoad = new DefaultIndexedProperty<int, double>(get_TotalLoad, set_TotalLoad);
            HalfValueAngle = new DefaultIndexedProperty<int, double>(get_HalfValueAngle, set_HalfValueAngle);
            CPlane = new DefaultIndexedProperty<int, double>(get_CPlane, set_CPlane);
            GAngle = new DefaultIndexedProperty<int, double>(get_GAngle, set_GAngle);
            I2 = new DefaultIndexedProperty<int, int, double>(get_I2, set_I2);
            Luminance = new ReadOnlyObjectIndexProperty<double, double, int, double>(get_Luminance);
            Luminance2 = new DefaultIndexedProperty<int, int, double>(get_Luminance2, set_Luminance2);
            LampData = null;
            _lightEmittingObj = lightEmittingObj;
        }

        /// <summary>
        /// Delegates to the internal constructor, so the calculator and parser defaults apply and
        /// no light emitting object is attached yet.
        /// </summary>
        public PhotometricObj() : this(new UldPhotometricObject(), null, null, null)
        {
        }
        
        #region Properties and methods from base classes

        public string Name
        {
            get => UldPhotometricObject.Name;
            // Name and LumName share one backing field. Both pass the value through
            // RemoveInvalidUldChars before storing it.
            set => UldPhotometricObject.Name = value.RemoveInvalidUldChars();
        }

        public string URL
        {
            get => UldPhotometricObject.Url;
            set => UldPhotometricObject.Url = value.RemoveInvalidUldChars();
        }

        /// <summary>
        /// EtaA and EtaB are coupled: setting one writes the other as 100 minus the value. For
        /// example, EtaA = 30 stores EtaAbove 30 and EtaBelow 70. Only negative values are
        /// rejected, so 120 leaves the other side at -20.
        /// </summary>
        public double EtaA
        {
            get => UldPhotometricObject.EtaAbove;
            set
            {
                if (value < 0)
                {
                    throw new WrappedCOMException("Value must be > 0", new ArgumentOutOfRangeException());
                }

                UldPhotometricObject.EtaAbove = value;
                UldPhotometricObject.EtaBelow = 100 - value;
            }
        }

        public override string Manufacturer
        {
            get => UldPhotometricObject.Manufacturer;
            set
            {
                // The value is cleaned first, and then the first occurrence of one fixed
                // manufacturer name is swapped for another. The search is ordinal and
                // case-sensitive, so other spellings pass through unchanged.
                var v = value.RemoveInvalidUldChars();

                var sieIndex = v.IndexOf("SIEMENS", StringComparison.InvariantCulture);
                if (sieIndex != -1)
                {
                    // sieIndex + 7 skips exactly the seven characters of the matched name, keeping
                    // the text before and after it.
                    v = v.Substring(0, sieIndex) + "SITECO" + v.Substring(sieIndex + 7);
                }

                UldPhotometricObject.Manufacturer = v;
            }
        }

        public override LDTType Type
        {
            get
            {
                // Checks the data object's own link rather than _lightEmittingObj. If only the
                // data object's link is set, the LightEmittingObj getter on the next line still
                // throws.
                if (UldPhotometricObject.UldLightEmittingObject == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.Type;
            }

            set
            {
                if (UldPhotometricObject.UldLightEmittingObject == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.Type = value;
            }
        }

        public override LDTSymmetry Symmetry
        {
            // Symmetry is converted between the two enum types through its integer value, so the
            // two enums must keep matching numeric values.
            get => ((int)UldPhotometricObject.Symmetry).ToEnum<LDTSymmetry, int>();
            set => UldPhotometricObject.Symmetry = ((int)value).ToEnum<LdtSymmetry, int>();
        }

        public override int NrCPlanes
        {
            // The count is derived from the CAngles array. The setter only rejects zero and
            // otherwise leaves the data unchanged, so the planes themselves change through
            // put_CPlanes.
            get => UldPhotometricObject.CAngles.Length;
            set
            {
                if (value == 0)
                {
                    throw new WrappedCOMException("Value may not be 0 and cannot be set", new ArgumentOutOfRangeException());
                }
            }
        }

        public override double DeltaC
        {
            get => UldPhotometricObject.CIncrement;
            set => UldPhotometricObject.CIncrement = value;
        }

        public override int NrGAngles
        {
            // Same pattern as NrCPlanes: the count comes from GAngles, and it changes through
            // put_GAngles.
            get => UldPhotometricObject.GAngles.Length;
            set
            {
                if (value == 0)
                {
                    throw new WrappedCOMException("Value may not be 0 and cannot be set", new ArgumentOutOfRangeException());
                }
            }
        }

        public override double DeltaG
        {
            get => UldPhotometricObject.GIncrement;
            set => UldPhotometricObject.GIncrement = value;
        }

        public override string MeasureProtocol
        {
            get => UldPhotometricObject.MeasureProtocol;
            set => UldPhotometricObject.MeasureProtocol = value.RemoveInvalidUldChars();
        }

        public override string LumName
        {
            get => UldPhotometricObject.Name;
            set => UldPhotometricObject.Name = value.RemoveInvalidUldChars();
        }

        public override string LumNr
        {
            get
            {
                // The LightEmittingObj getter already throws the same "LEO is NULL" exception when
                // nothing is set, so the outcome is the same either way. This pattern repeats in
                // every member that forwards to the light emitting object.
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.LumNr;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.LumNr = value;
            }
        }

        public override string Filename
        {
            get => throw new WrappedCOMException("Not implemented", new NotImplementedException());
            set => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public override string DateOperator
        {
            get
            {
                throw new WrappedCOMException("Not implemented", new NotImplementedException());
            }
            set
            {
                throw new WrappedCOMException("Not implemented", new NotImplementedException());
            }
        }

        public override double Length
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.Length;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.Length = value;
            }
        }

        public override double Width
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.Width;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.Width = value;
            }
        }

        public override double Height
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.Height;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.Height = value;
            }
        }

        public override double LumLength
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.LumLength;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.LumLength = value;
            }
        }

        public override double LumWidth
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.LumWidth;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.LumWidth = value;
            }
        }

        public override double LumHeightC0
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.LumHeightC0;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.LumHeightC0 = value;
            }
        }

        public override double LumHeightC90
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.LumHeightC90;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.LumHeightC90 = value;
            }
        }

        public override double LumHeightC180
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.LumHeightC180;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.LumHeightC180 = value;
            }
        }

        public override double LumHeightC270
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.LumHeightC270;
            }

            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.LumHeightC270 = value;
            }
        }

        public override double EtaBelow
        {
            // Routes through EtaB, so the negative check and the coupled write of EtaAbove apply
            // here too.
            get => EtaB;
            set => EtaB = value;
        }

        public override double Eta
        {
            get => UldPhotometricObject.Eta;
            set => UldPhotometricObject.Eta = value;
        }

        public override double OBFactor
        {
            // Reads as a constant 1.0, independent of the data object.
            get => 1.0d;
            set => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public override double MeasureTilt
        {
            get => UldPhotometricObject.MeasureTilt;
            set => UldPhotometricObject.MeasureTilt = value;
        }

        public override int NrStdEquipments
        {
            get
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }
                return LightEmittingObj.NrStdEquipments;
            }
            set
            {
                if (LightEmittingObj == null)
                {
                    throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
                }

                LightEmittingObj.NrStdEquipments = value;
            }
        }

        /// <summary>
        /// Takes a lamp set index and forwards it unchanged. This class does no range check on
        /// index, so bounds handling rests with the light emitting object.
        /// </summary>
        public override int get_NrLamps(int index)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }
            return LightEmittingObj.get_NrLamps(index);
        }

        public override void set_NrLamps(int index, int pVal)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }

            LightEmittingObj.set_NrLamps(index, pVal);
        }

        /// <summary>
        /// Indexed wrapper built in the constructor over get_NrLamps and set_NrLamps. The protected
        /// setter lets derived classes replace it.
        /// </summary>
        public override IIndexProperty<int, int> NrLamps { get; protected set; }

        public override string get_LampType(int index)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }
            return LightEmittingObj.get_LampType(index);
        }

        public override void set_LampType(int index, string pVal)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }

            LightEmittingObj.set_LampType(index, pVal);
        }

        public override IIndexProperty<int, string> LampType { get; protected set; }

        public override double get_TotalFlux(int index)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }
            return LightEmittingObj.get_TotalFlux(index);
        }

        public override void set_TotalFlux(int index, double pVal)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }

            LightEmittingObj.set_TotalFlux(index, pVal);
        }

        public override IIndexProperty<int, double> TotalFlux { get; protected set; }

        public override string get_LampColor(int index)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }
            return LightEmittingObj.get_LampColor(index);
        }

        public override void set_LampColor(int index, string pVal)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }

            LightEmittingObj.set_LampColor(index, pVal);
        }

        public override IIndexProperty<int, string> LampColor { get; protected set; }

        public override int get_ColorIndex(int index)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }
            return LightEmittingObj.get_ColorIndex(index);
        }

        public override void set_ColorIndex(int index, int pVal)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }

            LightEmittingObj.set_ColorIndex(index, pVal);
        }

        public override IIndexProperty<int, int> ColorIndex { get; protected set; }

        public override double get_TotalLoad(int index)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }
            return LightEmittingObj.get_TotalLoad(index);
        }

        public override void set_TotalLoad(int index, double pVal)
        {
            if (LightEmittingObj == null)
            {
                throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            }

            LightEmittingObj.set_TotalLoad(index, pVal);
        }

        public override IIndexProperty<int, double> TotalLoad { get; protected set; }

        /// <summary>
        /// ToArray hands out a copy, so changing pVal does not alter the stored ratios.
        /// </summary>
        public override void get_Drr(out double[] pVal)
        {
            pVal = UldPhotometricObject.DirectRatios.ToArray();
        }

        /// <summary>
        /// Only the first ten entries are checked, matching the fixed ten-index range of get_Drr
        /// and set_Drr, and both bounds are inclusive. An array shorter than ten throws from the
        /// loop. On success the whole array, including any entries past ten, is stored as a copy.
        /// </summary>
        public override void put_Drr(double[] newVal)
        {
            for (var i = 0; i < 10; i++)
            {
                if (newVal[i] < 0 || newVal[i] > 1)
                {
                    throw new WrappedCOMException("All values must lie within 0 - 1 (exclusive)", new ArgumentOutOfRangeException(nameof(newVal)));
                }
            }

            UldPhotometricObject.DirectRatios = newVal.ToArray();
        }

        /// <summary>
        /// ppPlanes is the address of a pointer slot owned by the caller. One double per C plane is
        /// allocated with AllocHGlobal, the angles are copied in, and the buffer address is written
        /// into that slot. Nothing here frees the buffer, so the caller must release it with
        /// FreeHGlobal.
        /// </summary>
        public override void get_CPlanes(out int pnPlanes, nint ppPlanes)
        {
            if (ppPlanes == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(ppPlanes)));
            }

            if (UldPhotometricObject.CAngles.Length == 0)
            {
                throw new WrappedCOMException("CAngles are empty");
            }

            pnPlanes = UldPhotometricObject.CAngles.Length;
            // For example, 24 planes need 8 * 24 = 192 bytes.
            var allocSize = Marshal.SizeOf<double>() * pnPlanes;
            var pPoint = Marshal.AllocHGlobal(allocSize);

            Marshal.Copy(UldPhotometricObject.CAngles, 0, pPoint, pnPlanes);
            Marshal.WriteIntPtr(ppPlanes, pPoint);
        }

        /// <summary>
        /// pPlanes is the first element of a caller-owned run of nPlanes doubles, and fixed pins it
        /// so that p[i] reads consecutive values. The CAngles array is replaced, so NrCPlanes
        /// follows nPlanes, while IntensityValues is left as it was. A negative nPlanes fails when
        /// the new array is created.
        /// </summary>
        public override void put_CPlanes(int nPlanes, ref double pPlanes)
        {
            unsafe
            {
                if (nPlanes == 0)
                {
                    throw new WrappedCOMException("nPlanes cannot be = 0", new ArgumentOutOfRangeException(nameof(pPlanes)));
                }

                UldPhotometricObject.CAngles = new double[nPlanes];
                fixed (double* p = &pPlanes)
                {
                    for (var i = 0; i < nPlanes; i++)
                    {
                        UldPhotometricObject.CAngles[i] = p[i];
                    }
                }
            }
        }

        /// <summary>
        /// Same ownership contract as get_CPlanes, copying GAngles instead.
        /// </summary>
        public override void get_GAngles(out int pnAngles, nint ppAngles)
        {
            if (ppAngles == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(ppAngles)));
            }

            if (UldPhotometricObject.GAngles.Length == 0)
            {
                throw new WrappedCOMException("GAngles are empty");
            }

            pnAngles = UldPhotometricObject.GAngles.Length;
            var allocSize = Marshal.SizeOf<double>() * pnAngles;
            var pPoint = Marshal.AllocHGlobal(allocSize);

            Marshal.Copy(UldPhotometricObject.GAngles, 0, pPoint, pnAngles);
            Marshal.WriteIntPtr(ppAngles, pPoint);
        }

        /// <summary>
        /// Same contract as put_CPlanes, replacing GAngles. This also changes the row length that
        /// get_I2 and get_Luminance2 use to index the flat tables.
        /// </summary>
        public override void put_GAngles(int nAngles, ref double pAngles)
        {
            unsafe
            {
                if (nAngles == 0)
                {
                    throw new WrappedCOMException("nAngles cannot be = 0", new ArgumentOutOfRangeException(nameof(nAngles)));
                }

                UldPhotometricObject.GAngles = new double[nAngles];
                fixed (double* p = &pAngles)
                {
                    for (var i = 0; i < nAngles; i++)
                    {
                        UldPhotometricObject.GAngles[i] = p[i];
                    }
                }
            }
        }

        /// <summary>
        /// The copied element count is CAngles.Length times GAngles.Length. For example, 24 planes
        /// and 37 angles give 888 values and 7104 bytes. If IntensityValues holds fewer values,
        /// Marshal.Copy throws. As in get_CPlanes, the caller owns the buffer written to ppValues.
        /// </summary>
        public override void get_IValues(out int pnCPlanes, out int pnGAngles, nint ppValues)
        {
            if (ppValues == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            if (UldPhotometricObject.IntensityValues.Length == 0 || UldPhotometricObject.GAngles.Length == 0 || UldPhotometricObject.CAngles.Length == 0)
            {
                throw new WrappedCOMException("GAngles, CAngles and IntensityValues may not be empty for this operation");
            }

            pnCPlanes = UldPhotometricObject.CAngles.Length;
            pnGAngles = UldPhotometricObject.GAngles.Length;
            var alength = pnCPlanes * pnGAngles;
            var allocSize = Marshal.SizeOf<double>() * alength;
            var pPoint = Marshal.AllocHGlobal(allocSize);
            
            Marshal.Copy(UldPhotometricObject.IntensityValues, 0, pPoint, alength);
            Marshal.WriteIntPtr(ppValues, pPoint);
        }

        /// <summary>
        /// Writes into the existing IntensityValues array in place without resizing it, so nValues
        /// must not exceed its length or the indexer throws. After copying,
        /// CalculateIntensitiesDependentParameters runs so the derived values follow the new
        /// intensities.
        /// </summary>
        public override void put_IValues(int nValues, ref double pValues)
        {
            unsafe
            {
                if (nValues == 0)
                {
                    throw new WrappedCOMException("nValues cannot be = 0", new ArgumentOutOfRangeException());
                }

                fixed (double* p = &pValues)
                {
                    for (var i = 0; i < nValues; i++)
                    {
                        UldPhotometricObject.IntensityValues[i] = p[i];
                    }
                }

                UldPhotometricObject.CalculateIntensitiesDependentParameters();
            }
        }

        /// <summary>
        /// The interpolation enum is converted through its integer value to the calculator's
        /// InterpolationType, so both enums must share the same numbering. The angles are passed
        /// through as given.
        /// </summary>
        public override double get_I(double dC, double dG, LDTInterpolation Interpolation)
        {
            return _calculator.GetIntensityRadianLegacy(UldPhotometricObject, dC, dG, ((int)Interpolation).ToEnum<InterpolationType, int>());
        }

        /// <summary>
        /// The dispatch interfaces expose symmetry as a plain int. Each explicit implementation
        /// casts to and from the data object's enum.
        /// </summary>
        int IPhotometricObjDisp4.Symmetry { get => (int) UldPhotometricObject.Symmetry; set => UldPhotometricObject.Symmetry = value.ToEnum<LdtSymmetry, int>(); }

        int IPhotometricObjDisp3.Symmetry { get => (int) UldPhotometricObject.Symmetry; set => UldPhotometricObject.Symmetry = value.ToEnum<LdtSymmetry, int>(); }

        int IPhotometricObjDisp2.Symmetry { get => (int) UldPhotometricObject.Symmetry; set => UldPhotometricObject.Symmetry = value.ToEnum<LdtSymmetry, int>(); }

        int IPhotometricObjDisp.Symmetry { get => (int) UldPhotometricObject.Symmetry; set => UldPhotometricObject.Symmetry = value.ToEnum<LdtSymmetry, int>(); }

        int IPhotometricObj3.Symmetry { get => (int) UldPhotometricObject.Symmetry; set => UldPhotometricObject.Symmetry = value.ToEnum<LdtSymmetry, int>(); }

        int IPhotometricObj2.Symmetry { get => (int) UldPhotometricObject.Symmetry; set => UldPhotometricObject.Symmetry = value.ToEnum<LdtSymmetry, int>(); }

        int IPhotometricObj.Symmetry { get => (int) UldPhotometricObject.Symmetry; set => UldPhotometricObject.Symmetry = value.ToEnum<LdtSymmetry, int>(); }

        #endregion

        /// <summary>
        /// Mirror of EtaA: it stores EtaBelow and writes EtaAbove as 100 minus the value, so 65
        /// gives 35 above. Negative values are rejected, and there is no upper check.
        /// </summary>
        public double EtaB
        {
            get => UldPhotometricObject.EtaBelow;
            set
            {
                if (value < 0)
                {
                    throw new WrappedCOMException("Value must be > 0", new ArgumentOutOfRangeException());
                }

                UldPhotometricObject.EtaBelow = value;
                UldPhotometricObject.EtaAbove = 100 - value;
            }
        }

        /// <summary>
        /// Direct ratios use a fixed range of ten indices, 0 to 9, whatever the length of the
        /// stored array.
        /// </summary>
        public double get_Drr(int index)
        {
            if (index < 0 || index >= 10)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return UldPhotometricObject.DirectRatios[index];
        }

        public void set_Drr(int index, double pVal)
        {
            if (index < 0 || index >= 10)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            // Both bounds are inclusive: 0 and 1 are accepted, while -0.01 or 1.01 is rejected.
            if (pVal < 0 || pVal > 1)
            {
                throw new WrappedCOMException("Value must lie within 0 - 1 (exclusive)", new ArgumentOutOfRangeException());
            }

            UldPhotometricObject.DirectRatios[index] = pVal;
        }

        public IIndexProperty<int, double> Drr { get; private set; }

        /// <summary>
        /// Shares the calculator path with the enum overload. The int is mapped to
        /// InterpolationType with ToEnum.
        /// </summary>
        public double get_I(double dC, double dG, int Interpolation)
        {
            return _calculator.GetIntensityRadianLegacy(UldPhotometricObject, dC, dG, Interpolation.ToEnum<InterpolationType, int>());
        }

        /// <summary>
        /// All seven interface views return the single _i instance created in the constructor.
        /// </summary>
        IReadOnlyIndexProperty<double, double, int, double> IPhotometricObjDisp4.I => _i;

        IReadOnlyIndexProperty<double, double, int, double> IPhotometricObjDisp3.I => _i;

        IReadOnlyIndexProperty<double, double, int, double> IPhotometricObjDisp2.I => _i;

        IReadOnlyIndexProperty<double, double, int, double> IPhotometricObjDisp.I => _i;

        IReadOnlyIndexProperty<double, double, int, double> IPhotometricObj3.I => _i;

        IReadOnlyIndexProperty<double, double, int, double> IPhotometricObj2.I => _i;

        IReadOnlyIndexProperty<double, double, int, double> IPhotometricObj.I => _i;

        /// <summary>
        /// Same allocation and ownership contract as get_CPlanes, copying HalfValueAngles.
        /// </summary>
        public override void get_HalfValueAngles(out int pnAngles, nint ppAngles)
        {
            if (ppAngles == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(ppAngles)));
            }

            if (UldPhotometricObject.HalfValueAngles.Length == 0)
            {
                throw new WrappedCOMException("HalfValueAngles are empty");
            }

            pnAngles = UldPhotometricObject.HalfValueAngles.Length;
            var allocSize = Marshal.SizeOf<double>() * pnAngles;
            var pPoint = Marshal.AllocHGlobal(allocSize);

            Marshal.Copy(UldPhotometricObject.HalfValueAngles, 0, pPoint, pnAngles);
            Marshal.WriteIntPtr(ppAngles, pPoint);
        }

        /// <summary>
        /// Replaces HalfValueAngles with a new array of nAngles values read from the pinned caller
        /// buffer. NrHalfValueAngles then reports nAngles.
        /// </summary>
        public override void put_HalfValueAngles(int nAngles, ref double pAngles)
        {
            unsafe
            {
                if (nAngles == 0)
                {
                    throw new WrappedCOMException("nAngles cannot be = 0", new ArgumentOutOfRangeException());
                }

                UldPhotometricObject.HalfValueAngles = new double[nAngles];
                fixed (double* p = &pAngles)
                {
                    for (var i = 0; i < nAngles; i++)
                    {
                        UldPhotometricObject.HalfValueAngles[i] = p[i];
                    }
                }
            }
        }

        /// <summary>
        /// IMax, CIMax and GIMax are stored exactly as given. Setting them does not touch the
        /// intensity table.
        /// </summary>
        public override double IMax
        {
            get => UldPhotometricObject.IMax;
            set => UldPhotometricObject.IMax = value;
        }

        public override double CIMax
        {
            get => UldPhotometricObject.CIMax;
            set => UldPhotometricObject.CIMax = value;
        }

        public override double GIMax
        {
            get => UldPhotometricObject.GIMax;
            set => UldPhotometricObject.GIMax = value;
        }

        public double CF
        {
            get => UldPhotometricObject.CorrectionFactor;
            set => UldPhotometricObject.CorrectionFactor = value;
        }

        /// <summary>
        /// The count is derived from the array, and the setter discards its value. The array is
        /// resized through put_HalfValueAngles.
        /// </summary>
        public int NrHalfValueAngles
        {
            get => UldPhotometricObject.HalfValueAngles.Length;
            set
            {
            }
        }

        /// <summary>
        /// The index range follows the current array length, unlike the fixed ten-entry range used
        /// for direct ratios.
        /// </summary>
        public double get_HalfValueAngle(int index)
        {
            if (index < 0 || index >= UldPhotometricObject.HalfValueAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return UldPhotometricObject.HalfValueAngles[index];
        }

        public void set_HalfValueAngle(int index, double pVal)
        {
            if (index < 0 || index >= UldPhotometricObject.HalfValueAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            UldPhotometricObject.HalfValueAngles[index] = pVal;
        }

        public IIndexProperty<int, double> HalfValueAngle { get; private set; }

        /// <summary>
        /// Reads or writes one existing C angle in place. The array length cannot change through
        /// this path.
        /// </summary>
        public double get_CPlane(int index)
        {
            if (index < 0 || index >= UldPhotometricObject.CAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return UldPhotometricObject.CAngles[index];
        }

        public void set_CPlane(int index, double pVal)
        {
            if (index < 0 || index >= UldPhotometricObject.CAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            UldPhotometricObject.CAngles[index] = pVal;
        }

        public IIndexProperty<int, double> CPlane { get; private set; }

        /// <summary>
        /// Same as get_CPlane, applied to GAngles.
        /// </summary>
        public double get_GAngle(int index)
        {
            if (index < 0 || index >= UldPhotometricObject.GAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return UldPhotometricObject.GAngles[index];
        }

        public void set_GAngle(int index, double pVal)
        {
            if (index < 0 || index >= UldPhotometricObject.GAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            UldPhotometricObject.GAngles[index] = pVal;
        }

        public IIndexProperty<int, double> GAngle { get; private set; }

        /// <summary>
        /// Intensities are stored flat, one row of GAngles.Length values per C plane. With 37 G
        /// angles, CIndex 2 and GIndex 5 map to 2 * 37 + 5 = 79. The check uses the angle counts
        /// rather than IntensityValues.Length, so a table shorter than their product throws from
        /// the array indexer instead.
        /// </summary>
        public double get_I2(int CIndex, int GIndex)
        {
            if (CIndex < 0 || CIndex >= UldPhotometricObject.CAngles.Length || GIndex < 0 || GIndex >= UldPhotometricObject.GAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return UldPhotometricObject.IntensityValues[CIndex * UldPhotometricObject.GAngles.Length + GIndex];
        }

        /// <summary>
        /// Uses the same index mapping as get_I2. Unlike put_IValues and set_IValues, this
        /// single-cell write does not call CalculateIntensitiesDependentParameters.
        /// </summary>
        public void set_I2(int CIndex, int GIndex, double pVal)
        {
            if (CIndex < 0 || CIndex >= UldPhotometricObject.CAngles.Length || GIndex < 0 || GIndex >= UldPhotometricObject.GAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            UldPhotometricObject.IntensityValues[CIndex * UldPhotometricObject.GAngles.Length + GIndex] = pVal;
        }

        public IIndexProperty<int, int, double> I2 { get; private set; }

        /// <summary>
        /// Dispatch depends on the path text. Any path containing upper-case ".XML" goes to
        /// LoadXMLFile, so a lower-case ".xml" is handled like any other file. Other paths must
        /// exist and are parsed into the existing data object. On success the path replaces the
        /// stored Url.
        /// </summary>
        public void LoadFile(string bstrFilename)
        {
            if (bstrFilename == null)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(bstrFilename)));
            }

            if (bstrFilename.Contains(".XML"))
            {
                LoadXMLFile(bstrFilename);
                return;
            }

            if (!File.Exists(bstrFilename))
            {
                throw new WrappedCOMException("File not found", new FileNotFoundException());
            }

            // The existing data object is handed to the parser rather than a new one being
            // created, so every holder of UldPhotometricObject sees the loaded data.
            if (!_uldCreator.TryEnrichPhotometricObj(UldPhotometricObject, bstrFilename))
            {
                throw new WrappedCOMException("Photometry is not parsable");
            }

            UldPhotometricObject.Url = bstrFilename;
        }

        /// <summary>
        /// The dispatch interfaces expose the light emitting object as object. Reading it goes
        /// through the getter below, which throws when nothing is set.
        /// </summary>
        object IPhotometricObjDisp4.LightEmittingObj => LightEmittingObj;

        object IPhotometricObjDisp3.LightEmittingObj => LightEmittingObj;

        object IPhotometricObjDisp2.LightEmittingObj => LightEmittingObj;

        object IPhotometricObjDisp.LightEmittingObj => LightEmittingObj;
        
        /// <summary>
        /// Wrapper-side reference to the light emitting object. It is null until provided by the
        /// constructor or the setter.
        /// </summary>
        private ILightEmittingObj _lightEmittingObj;
        
        /// <summary>
        /// The getter throws "LEO is NULL" when unset, so callers never receive null. The setter
        /// requires the concrete LightEmittingObj class, and any other implementation throws
        /// InvalidCastException, because it copies that class's UldLightEmittingObject into the
        /// data object to keep wrapper and data object linked.
        /// </summary>
        public ILightEmittingObj LightEmittingObj
        {
            get => _lightEmittingObj ?? throw new WrappedCOMException("LEO is NULL", new NullReferenceException());
            set
            {
                var obj = (LightEmittingObj) value;

                _lightEmittingObj = obj;
                UldPhotometricObject.UldLightEmittingObject = obj.UldLightEmittingObject;
            }
        }
        
        /// <summary>
        /// Cutoff values are read-only here and come straight from the data object.
        /// </summary>
        public double CutoffBelow => UldPhotometricObject.CutoffBelow;

        public double CutoffAbove => UldPhotometricObject.CutoffAbove;

        /// <summary>
        /// Builds a new PNG polar diagram on every read, passing size 0 to the exporter. Nothing is
        /// cached.
        /// </summary>
        public byte[] LVKPicture => Exporter.DefaultInstance.CreatePolarDiagram(UldPhotometricObject, 0, GfxFormat.PNG);

        /// <summary>
        /// The dispatch views return the same freshly built bytes, typed as object.
        /// </summary>
        object IPhotometricObjDisp.LVKPicture => LVKPicture;

        object IPhotometricObjDisp2.LVKPicture => LVKPicture;

        object IPhotometricObjDisp3.LVKPicture => LVKPicture;

        object IPhotometricObjDisp4.LVKPicture => LVKPicture;

        public object ExportXML(object pXMLDoc, object pNodeParent)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public void ImportXML(object pNode)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public void SaveXMLFile(string bstrFilename)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public void LoadXMLFile(string bstrFilename)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// Same calculator pattern as get_I, using the luminance function. The int is mapped to
        /// InterpolationType with ToEnum.
        /// </summary>
        public double get_Luminance(double dC, double dG, int Interpolation)
        {
            return _calculator.GetLuminanceRadianLegacy(UldPhotometricObject, dC, dG, Interpolation.ToEnum<InterpolationType, int>());
        }

        public IReadOnlyIndexProperty<double, double, int, double> Luminance { get; private set; }

        /// <summary>
        /// Uses the same flat layout as get_I2, one row of GAngles.Length values per C plane, over
        /// LuminanceValues.
        /// </summary>
        public double get_Luminance2(int CIndex, int GIndex)
        {
            if (CIndex < 0 || CIndex >= UldPhotometricObject.CAngles.Length || GIndex < 0 || GIndex >= UldPhotometricObject.GAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return UldPhotometricObject.LuminanceValues[CIndex * UldPhotometricObject.GAngles.Length + GIndex];
        }

        public void set_Luminance2(int CIndex, int GIndex, double pVal)
        {
            if (CIndex < 0 || CIndex >= UldPhotometricObject.CAngles.Length || GIndex < 0 || GIndex >= UldPhotometricObject.GAngles.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            // The maximum is tracked upward only: a value above LuminanceMax becomes the new
            // maximum and records the C and G angles of its cell. For example, with LuminanceMax
            // 500, writing 650 at CIndex 1 and GIndex 3 stores 650 with CAngles[1] and GAngles[3].
            // Lowering the current maximum cell leaves all three values unchanged.
            UldPhotometricObject.LuminanceValues[CIndex * UldPhotometricObject.GAngles.Length + GIndex] = pVal;

            if (pVal <= UldPhotometricObject.LuminanceMax)
            {
                return;
            }

            UldPhotometricObject.LuminanceMax = pVal;
            UldPhotometricObject.CLuminanceMax = UldPhotometricObject.CAngles[CIndex];
            UldPhotometricObject.GLuminanceMax = UldPhotometricObject.GAngles[GIndex];
        }

        public IIndexProperty<int, int, double> Luminance2 { get; private set; }

        /// <summary>
        /// Unlike get_IValues, the copy length is the stored LuminanceValues length rather than the
        /// plane count times the angle count. The two counts are only reported. The caller owns the
        /// buffer, as in get_CPlanes.
        /// </summary>
        public void get_LuminanceValues(out int pnCPlanes, out int pnGAngles, nint ppValues)
        {
            if (ppValues == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(ppValues)));
            }

            var alength = UldPhotometricObject.LuminanceValues.Length;
            if (alength == 0)
            {
                throw new WrappedCOMException("LuminanceValues are empty");
            }

            if (UldPhotometricObject.CAngles.Length == 0)
            {
                throw new WrappedCOMException("CAngles are empty");
            }

            if (UldPhotometricObject.GAngles.Length == 0)
            {
                throw new WrappedCOMException("GAngles are empty");
            }

            pnCPlanes = UldPhotometricObject.CAngles.Length;
            pnGAngles = UldPhotometricObject.GAngles.Length;
            var allocSize = Marshal.SizeOf<double>() * alength;
            var pPoint = Marshal.AllocHGlobal(allocSize);
            
            Marshal.Copy(UldPhotometricObject.LuminanceValues, 0, pPoint, alength);
            Marshal.WriteIntPtr(ppValues, pPoint);
        }

        /// <summary>
        /// Writes into the existing LuminanceValues array in place, so nValues must not exceed its
        /// length. LuminanceMax and its angles are not updated here, unlike in set_Luminance2.
        /// </summary>
        public void put_LuminanceValues(int nValues, ref double pValues)
        {
            unsafe
            {
                if (nValues == 0)
                {
                    throw new WrappedCOMException("nValues cannot be = 0", new ArgumentOutOfRangeException(nameof(nValues)));
                }

                fixed (double* p = &pValues)
                {
                    for (var i = 0; i < nValues; i++)
                    {
                        UldPhotometricObject.LuminanceValues[i] = p[i];
                    }
                }
            }
        }

        /// <summary>
        /// Read-only here; within this class these values change only through set_Luminance2.
        /// </summary>
        public double LuminanceMax => UldPhotometricObject.LuminanceMax;

        public double CLuminanceMax => UldPhotometricObject.CLuminanceMax;

        public double GLuminanceMax => UldPhotometricObject.GLuminanceMax;

        /// <summary>
        /// Returns the flat intensity table as a new array of boxed values, for callers that take
        /// an object array.
        /// </summary>
        public object get_IValues()
        {
            return UldPhotometricObject.IntensityValues.Cast<object>().ToArray();
        }

        /// <summary>
        /// Accepts any ICollection wrapped in StaticCollection, and each element is unboxed by
        /// Cast&lt;double&gt;. Elements must therefore be boxed doubles, and a boxed int throws
        /// InvalidCastException. The array is replaced whole, and the dependent parameters are then
        /// recalculated.
        /// </summary>
        public void set_IValues(object val)
        {
            UldPhotometricObject.IntensityValues = new StaticCollection((ICollection) val).Cast<double>().ToArray();
            UldPhotometricObject.CalculateIntensitiesDependentParameters();
        }

        /// <summary>
        /// Writes the LDT bytes produced by the exporter, and File.WriteAllBytes overwrites any
        /// existing file. A null or empty name is rejected before the exporter runs.
        /// </summary>
        public void SaveFile(string bstrFilename, int format)
        {
            if (string.IsNullOrEmpty(bstrFilename))
            {
                throw new WrappedCOMException("Filename may not be empty", new ArgumentException());
            }

            File.WriteAllBytes(bstrFilename, Exporter.DefaultInstance.CreateLdtFile(UldPhotometricObject));
        }

        /// <summary>
        /// Returns the same LDT byte array that SaveFile writes, typed as object for COM callers.
        /// </summary>
        public object SaveAsSafearray(int format)
        {
            return Exporter.DefaultInstance.CreateLdtFile(UldPhotometricObject);
        }

        /// <summary>
        /// The ref overload forwards the value and never reassigns pVar.
        /// </summary>
        public void LoadFromSafearray(ref object pVar)
        {
            LoadFromSafearray(pVar);
        }

        /// <summary>
        /// The argument must be a byte array, or the cast throws InvalidCastException. The bytes
        /// are parsed into the existing data object, and unlike LoadFile, Url is left as it was.
        /// </summary>
        public void LoadFromSafearray(object pVar)
        {
            if (pVar == null)
            {
                throw new WrappedCOMException("pVar is NULL", new ArgumentNullException(nameof(pVar)));
            }

            var byteArray = (byte[]) pVar;
            if (!_uldCreator.TryEnrichPhotometricObj(UldPhotometricObject, byteArray))
            {
                throw new WrappedCOMException("Photometry is not parsable");
            }
        }

        /// <summary>
        /// Passes the requested size through and converts the picture format into the graphics
        /// format the exporter takes.
        /// </summary>
        public object GetLVKPictureAsSafearray(PictureFormat format, int Size)
        {
            return Exporter.DefaultInstance.CreatePolarDiagram(UldPhotometricObject, Size, format.ToGfxFormat());
        }

        /// <summary>
        /// The int is mapped to PictureFormat first and then follows the same path as the enum
        /// overload.
        /// </summary>
        public object GetLVKPictureAsSafearray(int format, int Size)
        {
            return Exporter.DefaultInstance.CreatePolarDiagram(UldPhotometricObject, Size, format.ToEnum<PictureFormat, int>().ToGfxFormat());
        }

        /// <summary>
        /// Among the dispatch interfaces, only IPhotometricObjDisp4 exposes LampData, typed as
        /// object.
        /// </summary>
        object IPhotometricObjDisp4.LampData => LampData;

        /// <summary>
        /// Plain auto-property that the constructor sets to null. No other member of this class
        /// reads it.
        /// </summary>
        public ILampData LampData { get; set; }
    }

    #endregion
}
