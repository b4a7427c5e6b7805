/*
 * Wraps one IUldLampData record as a COM-callable lamp data object and exposes it through several
 * versions of the lamp data interfaces. Nearly every property and accessor reads or writes
 * UldLampData directly, so the wrapper itself holds little state besides the light emitting and
 * photometric wrappers and the services used to load pictures. Text setters strip characters
 * through RemoveInvalidUldChars, and rejected input is reported as WrappedCOMException. Array data
 * such as maintenance factors, burning times and the spectrum comes in three shapes: boxed object
 * arrays, unmanaged buffers passed by pointer, and single elements read by index. Equality depends
 * only on the wrapped UldLampData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using M3DToolBoxLegacy;
using M3DToolBoxLegacy.Impl;
using M3DToolBoxLegacy.Impl.Exceptions;
using M3DToolBoxLegacy.Impl.Utils;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.MathTypes;
using UnifiedLuminaireDataTools.Impl.Picture;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The ILampDataDisp interfaces declare some members as object, so those are implemented
    /// explicitly further down and forward to the typed public members.
    /// </summary>
    public class LampData : EulumdatBase,
        ILampData5,
        ILampData4,
        ILampData3,
        ILampData2,
        ILampData,
        ILampDataDisp5,
        ILampDataDisp4,
        ILampDataDisp3,
        ILampDataDisp2,
        ILampDataDisp,
        IEquatable<LampData>
    {
        /// <summary>
        /// Used only by AddPicture to resolve a picture location and to fetch remote data; the
        /// constructor puts in the default instances when null is passed.
        /// </summary>
        private readonly IFileHelper _fileHelper;
        private readonly IDownloader _downloader;

        /// <summary>
        /// Backing record for almost all state, and the only thing that equality and hashing look
        /// at; replaced by a fresh UldLampData when the constructor receives null.
        /// </summary>
        internal readonly IUldLampData UldLampData;
        /// <summary>
        /// Wrapper object for the parent light emitting object; its setter keeps it paired with
        /// UldLampData.LightEmittingObj.
        /// </summary>
        private ILightEmittingObj _lightEmittingObj;
        /// <summary>
        /// Wrapper for the photometric object, paired with UldLampData.PhotometricObject by the
        /// setter; the PhotometricObj getter throws while this is null.
        /// </summary>
        private IPhotometricObj _photometricObj;

        #region Overrides

        /// <summary>
        /// Compares the wrapped records, so two wrappers around equal UldLampData values are equal
        /// even when their light emitting or photometric wrappers differ.
        /// </summary>
        public bool Equals(LampData other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return UldLampData.Equals(other.UldLampData);
        }
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            return Equals(obj as LampData);
        }
        /// <summary>
        /// Taken from UldLampData, which keeps the hash consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return UldLampData.GetHashCode();
        }
        /// <summary>
        /// Both sides null compare equal through the first reference check, and exactly one null
        /// side gives false, so Equals is only reached with two non-null operands.
        /// </summary>
        public static bool operator ==(LampData left, LampData right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (ReferenceEquals(left, null))
                return false;

            if (ReferenceEquals(right, null))
                return false;

            return left.Equals(right);
        }
        public static bool operator !=(LampData left, LampData right)
        {
            return !(left == right);
        }

        #endregion
        /// <summary>
        /// Builds the indexed property objects before anything else. The get_/set_ accessor methods
        /// below all go through these objects, so the objects must exist before any accessor can be
        /// called.
        /// </summary>
        internal LampData(IUldLampData uldLampData, ILightEmittingObj lightEmittingObj, IPhotometricObj photometricObj, 
                IFileHelper fileHelper, IDownloader downloader)
        {
            // Substitutes an empty record for null so that every later member can dereference
            // UldLampData without a check.
            UldLampData = uldLampData ?? new UldLampData();

            _fileHelper = fileHelper ?? FileHelper.DefaultInstance;
            _downloader = downloader ?? Downloader.DefaultInstance;

            #region Initialize lambdas to the indexed properties

            // Each text property reads and writes one field of the per-language text container in
            // UldLampData.Texts. Writes pass through RemoveInvalidUldChars before they are stored,
            // and the last delegate supplies string.Empty.
            Name = new StringIndexProperty<ILampDataTextContainer, string>(
                UldLampData.Texts,
                o => o.Name,
                (o, s) => o.Name = s.RemoveInvalidUldChars(),
                () => string.Empty);
            
            ArticleName = new StringIndexProperty<ILampDataTextContainer, string>(
                UldLampData.Texts,
                o => o.ArticleName,
                (o, s) => o.ArticleName = s.RemoveInvalidUldChars(),
                () => string.Empty);

            Description = new StringIndexProperty<ILampDataTextContainer, string>(
                UldLampData.Texts,
                o => o.Description,
                (o, s) => o.Description = s.RemoveInvalidUldChars(),
                () => string.Empty);

            ArticleNo = new StringIndexProperty<ILampDataTextContainer, string>(
                UldLampData.Texts,
                o => o.ArticleNo,
                (o, s) => o.ArticleNo = s.RemoveInvalidUldChars(),
                () => string.Empty);

            Color = new StringIndexProperty<ILampDataTextContainer, string>(
                UldLampData.Texts,
                o => o.Color,
                (o, s) => o.Color = s.RemoveInvalidUldChars(),
                () => string.Empty);

            // These wrap the range-checked get_/set_ methods, so an indexed write to
            // LumenMaintenanceFactor[i] gets the same bounds check as set_LumenMaintenanceFactor.
            LumenMaintenanceFactor = new DefaultIndexedProperty<int, double>(get_LumenMaintenanceFactor, set_LumenMaintenanceFactor);

            SurvivalFactor = new DefaultIndexedProperty<int, double>(get_SurvivalFactor, set_SurvivalFactor);

            BurningTime = new DefaultIndexedProperty<int, double>(get_BurningTime, set_BurningTime);

            // Read-only properties keyed by a burning time rather than a position; each lookup
            // runs the interpolating getter below.
            LumenMaintenanceFactorFromBurningTime =
                    new ReadOnlyObjectIndexProperty<double, double>(get_LumenMaintenanceFactorFromBurningTime);

            SurvivalFactorFromBurningTime =
                    new ReadOnlyObjectIndexProperty<double, double>(get_SurvivalFactorFromBurningTime);

            PictureFromSize = new ReadOnlyObjectIndexProperty<int, byte[]>(get_PictureFromSize);

            Picture = new ReadOnlyObjectIndexProperty<int, byte[]>(get_Picture);

            PictureURL = new ReadOnlyObjectIndexProperty<int, string>(get_PictureURL);

            PictureSize = new ReadOnlyObjectIndexProperty<int, int>(get_PictureSize);

            #endregion

            // Unlike the property setters, the constructor stores these wrappers as given and does
            // not write anything into UldLampData.
            _lightEmittingObj = lightEmittingObj;  // may be null
            _photometricObj = photometricObj; // may be null

        }
        /// <summary>
        /// Creates an empty lamp with a new UldLampData and the default file helper and downloader.
        /// </summary>
        public LampData()
            : this(null, null, null, null, null)
        {
        }

        #region IEulumdatBase

        public override string Manufacturer
        {
            get => UldLampData.Manufacturer;
            // Only the text is cleaned on write; the getter returns whatever the record holds.
            set => UldLampData.Manufacturer = value.RemoveInvalidUldChars();
        }

        #endregion

        #region Name

        /// <summary>
        /// Language-keyed accessor pair for COM callers; both forward to the Name indexed property
        /// built in the constructor.
        /// </summary>
        public string get_Name(short langid)
        {
            return Name[langid];
        }
        public void set_Name(short langid, string pVal)
        {
            Name[langid] = pVal;
        }
        public IIndexProperty<short, string> Name { get; private set; }

        #endregion

        public int NoLamps
        {
            get => UldLampData.NoLamps;
            set => UldLampData.NoLamps = value;
        }
        public double TotalFlux
        {
            get => UldLampData.TotalFlux;
            set => UldLampData.TotalFlux = value;
        }
        public double CorrectionFactor
        {
            get => UldLampData.CorrectionFactor;
            set
            {
                // Rejects values below 0 or above 10 before anything is stored, so a failed set
                // leaves the previous factor in place.
                if (value < 0 || value > 10)
                    throw new WrappedCOMException("Value must lie within 0 - 10 (exclusive)",
                            new ArgumentOutOfRangeException(nameof(value)));

                UldLampData.CorrectionFactor = value;
            }
        }

        #region Color

        public string get_Color(short langid)
        {
            return Color[langid];
        }
        public void set_Color(short langid, string pVal)
        {
            Color[langid] = pVal;
        }
        public IIndexProperty<short, string> Color { get; private set; }

        #endregion
        
        public double TotalLoad
        {
            get => UldLampData.TotalLoad;
            set => UldLampData.TotalLoad = value;
        }
        public double LampLoad
        {
            get => UldLampData.LampLoad;
            set => UldLampData.LampLoad = value;
        }
        public int ColorIndex
        {
            get => UldLampData.ColorIndex;
            set => UldLampData.ColorIndex = value;
        }
        public int Dimmable
        {
            // Maps the stored bool to 1 or 0. Any non-zero input counts as true, so setting -1
            // reads back as 1.
            get => UldLampData.Dimmable ? 1 : 0;
            set => UldLampData.Dimmable = value != 0;
        }
        public ILightEmittingObj LightEmittingObj
        {
            get { return _lightEmittingObj; }
            set
            {
                // Only a concrete LightEmittingObj is kept. Any other ILightEmittingObj
                // implementation makes the as-cast yield null, which clears both the wrapper and
                // UldLampData.LightEmittingObj.
                _lightEmittingObj = value as LightEmittingObj;
                UldLampData.LightEmittingObj = (value as LightEmittingObj)?.UldLightEmittingObject;
            }
        }
        /// <summary>
        /// Explicit versions for the dispatch interfaces return the same wrapper typed as object.
        /// </summary>
        object ILampDataDisp.LightEmittingObj => LightEmittingObj;
        object ILampDataDisp2.LightEmittingObj => LightEmittingObj;
        object ILampDataDisp3.LightEmittingObj => LightEmittingObj;
        object ILampDataDisp4.LightEmittingObj => LightEmittingObj;
        object ILampDataDisp5.LightEmittingObj => LightEmittingObj;
        /// <summary>
        /// Position of this record inside its parent's LampDatas list, found by IndexOf on each
        /// read; the third entry gives 2.
        /// </summary>
        public int index
        {
            // when UldLampData is disassociated from a LightEmittingObj, then the index
            // will be -1
            get => UldLampData.LightEmittingObj?.LampDatas.IndexOf(UldLampData) ?? -1;
            set { }
        }

        #region Passthroughs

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

        #endregion

        public object get_LumenMaintenanceFactors()
        {
            // Returns a new object[] with each double boxed, in the shape expected for a variant
            // array.
            return UldLampData.MaintenanceFactors.LumenFactors.Cast<object>().ToArray();
        }
        public void set_LumenMaintenanceFactors(ref object pVal)
        {
            // Copies any ICollection into an ArrayList and then unboxes each element as double.
            // Cast<double> on a boxed int throws InvalidCastException, so the caller must pass
            // real doubles.
            var arr = new ArrayList((ICollection)pVal);

            UldLampData.MaintenanceFactors.LumenFactors = arr.Cast<double>().ToArray();
        }
        /// <summary>
        /// Same conversion as the ref overload; both replace the whole LumenFactors array.
        /// </summary>
        public void set_LumenMaintenanceFactors(object pVal)
        {
            var arr = new ArrayList((ICollection)pVal);

            UldLampData.MaintenanceFactors.LumenFactors = arr.Cast<double>().ToArray();
        }
        public object get_SurvivalFactors()
        {
            return UldLampData.MaintenanceFactors.SurvivalFactors.Cast<object>().ToArray();
        }
        public void set_SurvivalFactors(ref object pVal)
        {
            var arr = new ArrayList((ICollection)pVal);

            UldLampData.MaintenanceFactors.SurvivalFactors = arr.Cast<double>().ToArray();
        }
        public void set_SurvivalFactors(object pVal)
        {
            var arr = new ArrayList((ICollection)pVal);

            UldLampData.MaintenanceFactors.SurvivalFactors = arr.Cast<double>().ToArray();
        }
        public object get_BurningTimes()
        {
            return UldLampData.MaintenanceFactors.BurningTimes.Cast<object>().ToArray();
        }
        public void set_BurningTimes(ref object pVal)
        {
            var arr = new ArrayList((ICollection)pVal);

            UldLampData.MaintenanceFactors.BurningTimes = arr.Cast<double>().ToArray();
        }
        public void set_BurningTimes(object pVal)
        {
            var arr = new ArrayList((ICollection)pVal);

            UldLampData.MaintenanceFactors.BurningTimes = arr.Cast<double>().ToArray();
        }
        /// <summary>
        /// Writes the element count to pnValues and stores the address of a newly allocated copy of
        /// the factors into the pointer slot at ppValues. An empty table throws rather than
        /// returning a zero count.
        /// </summary>
        public void get_LumenMaintenanceFactors(out int pnValues, IntPtr ppValues)
        {
            if (ppValues == IntPtr.Zero)
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(ppValues)));

            if (UldLampData.MaintenanceFactors.LumenFactors.Length == 0)
                throw new WrappedCOMException("LumenFactors are empty");

            pnValues = UldLampData.MaintenanceFactors.LumenFactors.Length;
            // Allocated with AllocHGlobal and never freed here, so the buffer belongs to whoever
            // receives the pointer. For 4 factors this is 8 * 4 = 32 bytes.
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf<double>() * pnValues);
            Marshal.Copy(UldLampData.MaintenanceFactors.LumenFactors, 0, ptr, pnValues);
            Marshal.WriteIntPtr(ppValues, ptr);
        }
        /// <summary>
        /// Reads nValues consecutive doubles starting at the referenced element; only a count of
        /// zero is rejected before reading.
        /// </summary>
        public unsafe void put_LumenMaintenanceFactors(int nValues, ref double pValues)
        {
            if (nValues == 0)
                throw new WrappedCOMException("nValues cannot be = 0", new ArgumentOutOfRangeException(nameof(nValues)));

            // The old array is replaced before the copy, so the new length always equals nValues.
            UldLampData.MaintenanceFactors.LumenFactors = new double[nValues];

            // Pinning the ref argument lets it be indexed as a raw array of nValues doubles.
            fixed (double* ptr = &pValues)
            {
                for (var i = 0; i < nValues; i++)
                    UldLampData.MaintenanceFactors.LumenFactors[i] = ptr[i];
            }
        }
        /// <summary>
        /// Same allocation and ownership pattern as get_LumenMaintenanceFactors, applied to the
        /// survival factor table.
        /// </summary>
        public void get_SurvivalFactors(out int pnValues, IntPtr ppValues)
        {
            if (ppValues == IntPtr.Zero)
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(ppValues)));

            if (UldLampData.MaintenanceFactors.SurvivalFactors.Length == 0)
                throw new WrappedCOMException("SurvivalFactors are empty");

            pnValues = UldLampData.MaintenanceFactors.SurvivalFactors.Length;
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf<double>() * pnValues);
            Marshal.Copy(UldLampData.MaintenanceFactors.SurvivalFactors, 0, ptr, pnValues);
            Marshal.WriteIntPtr(ppValues, ptr);
        }
        /// <summary>
        /// Mirrors put_LumenMaintenanceFactors for the survival factor table.
        /// </summary>
        public unsafe void put_SurvivalFactors(int nValues, ref double pValues)
        {
            if (nValues == 0)
                throw new WrappedCOMException("nValues cannot be = 0", new ArgumentOutOfRangeException(nameof(nValues)));

            UldLampData.MaintenanceFactors.SurvivalFactors = new double[nValues];

            fixed (double* ptr = &pValues)
            {
                for (var i = 0; i < nValues; i++)
                    UldLampData.MaintenanceFactors.SurvivalFactors[i] = ptr[i];
            }
        }
        /// <summary>
        /// Same allocation and ownership pattern as the other pointer getters, applied to the
        /// burning time table.
        /// </summary>
        public void get_BurningTimes(out int pnValues, IntPtr ppValues)
        {
            if (ppValues == IntPtr.Zero)
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(ppValues)));

            if (UldLampData.MaintenanceFactors.BurningTimes.Length == 0)
                throw new WrappedCOMException("BurningTimes are empty");

            pnValues = UldLampData.MaintenanceFactors.BurningTimes.Length;
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf<double>() * pnValues);
            Marshal.Copy(UldLampData.MaintenanceFactors.BurningTimes, 0, ptr, pnValues);
            Marshal.WriteIntPtr(ppValues, ptr);
        }
        /// <summary>
        /// Mirrors put_LumenMaintenanceFactors for the burning time table.
        /// </summary>
        public unsafe void put_BurningTimes(int nValues, ref double pValues)
        {
            if (nValues == 0)
                throw new WrappedCOMException("nValues cannot be = 0", new ArgumentOutOfRangeException(nameof(nValues)));

            UldLampData.MaintenanceFactors.BurningTimes = new double[nValues];

            fixed (double* ptr = &pValues)
            {
                for (var i = 0; i < nValues; i++)
                    UldLampData.MaintenanceFactors.BurningTimes[i] = ptr[i];
            }
        }
        /// <summary>
        /// Element counts of the three maintenance tables, each counted separately, since the
        /// setters replace each table on its own.
        /// </summary>
        public int NrLumenMaintenanceFactors => UldLampData.MaintenanceFactors.LumenFactors.Length;
        public int NrSurvivalFactors => UldLampData.MaintenanceFactors.SurvivalFactors.Length;
        public int NrBurningTimes => UldLampData.MaintenanceFactors.BurningTimes.Length;

        #region LumenMaintenanceFactors

        public double get_LumenMaintenanceFactor(int index)
        {
            // Valid indices run from 0 to Length - 1; with 5 factors, index 5 throws before the
            // array is touched.
            if (index < 0 || index >= UldLampData.MaintenanceFactors.LumenFactors.Length)
                throw new WrappedCOMException("The given index is out of range",
                        new IndexOutOfRangeException());

            return UldLampData.MaintenanceFactors.LumenFactors[index];
        }
        public void set_LumenMaintenanceFactor(int index, double pVal)
        {
            if (index < 0 || index >= UldLampData.MaintenanceFactors.LumenFactors.Length)
                throw new WrappedCOMException("The given index is out of range",
                        new IndexOutOfRangeException());

            UldLampData.MaintenanceFactors.LumenFactors[index] = pVal;
        }
        public IIndexProperty<int, double> LumenMaintenanceFactor { get; private set; }

        #endregion

        #region SurvivalFactor

        public double get_SurvivalFactor(int index)
        {
            if (index < 0 || index >= UldLampData.MaintenanceFactors.SurvivalFactors.Length)
                throw new WrappedCOMException("The given index is out of range",
                        new IndexOutOfRangeException());

            return UldLampData.MaintenanceFactors.SurvivalFactors[index];
        }
        public void set_SurvivalFactor(int index, double pVal)
        {
            if (index < 0 || index >= UldLampData.MaintenanceFactors.SurvivalFactors.Length)
                throw new WrappedCOMException("The given index is out of range",
                        new IndexOutOfRangeException());

            UldLampData.MaintenanceFactors.SurvivalFactors[index] = pVal;
        }
        public IIndexProperty<int, double> SurvivalFactor { get; private set; }

        #endregion
        #region BurningTime

        public double get_BurningTime(int index)
        {
            if (index < 0 || index >= UldLampData.MaintenanceFactors.BurningTimes.Length)
                throw new WrappedCOMException("The given index is out of range",
                        new IndexOutOfRangeException());

            return UldLampData.MaintenanceFactors.BurningTimes[index];
        }
        public void set_BurningTime(int index, double pVal)
        {
            if (index < 0 || index >= UldLampData.MaintenanceFactors.BurningTimes.Length)
                throw new WrappedCOMException("The given index is out of range",
                        new IndexOutOfRangeException());

            UldLampData.MaintenanceFactors.BurningTimes[index] = pVal;
        }
        public IIndexProperty<int, double> BurningTime { get; private set; }

        #endregion
        #region LumenMaintenanceFactorFromBurningTime

        /// <summary>
        /// Rejects zero and negative times, then hands the lumen factor table, the burning time
        /// table and the requested time to Maths.InterpolateLinear.
        /// </summary>
        public double get_LumenMaintenanceFactorFromBurningTime(double dBurningTime)
        {
            if (dBurningTime <= 0)
                throw new WrappedCOMException("dBurningTime must be > 0", new ArgumentOutOfRangeException(nameof(dBurningTime)));

            return Maths.InterpolateLinear(UldLampData.MaintenanceFactors.LumenFactors, UldLampData.MaintenanceFactors.BurningTimes, dBurningTime);
        }
        public IReadOnlyIndexProperty<double, double> LumenMaintenanceFactorFromBurningTime { get; private set; }

        #endregion
        #region SurvivalFactorFromBurningTime

        /// <summary>
        /// Same validation and call as the lumen variant, but with the survival factor table.
        /// </summary>
        public double get_SurvivalFactorFromBurningTime(double dBurningTime)
        {
            if (dBurningTime <= 0)
                throw new WrappedCOMException("dBurningTime must be > 0", new ArgumentOutOfRangeException(nameof(dBurningTime)));

            return Maths.InterpolateLinear (UldLampData.MaintenanceFactors.SurvivalFactors, UldLampData.MaintenanceFactors.BurningTimes, dBurningTime);
        }
        public IReadOnlyIndexProperty<double, double> SurvivalFactorFromBurningTime { get; private set; }

        #endregion

        public double LifeTime
        {
            get => UldLampData.LifeTime;
            set
            {
                // Zero and negative lifetimes are rejected; the stored value is unchanged on
                // failure.
                if (value <= 0)
                    throw new WrappedCOMException("value must be > 0", new ArgumentOutOfRangeException(nameof(value)));

                UldLampData.LifeTime = value;
            }
        }
        public string LampType
        {
            get => UldLampData.LampType;
            set => UldLampData.LampType = value.RemoveInvalidUldChars();
        }
        public int DesignationType
        {
            get => (int)UldLampData.DesignationType;
            // The COM side works with plain ints, which are converted to LampDesignationType
            // through ToEnum on write and cast back on read.
            set => UldLampData.DesignationType = value.ToEnum<LampDesignationType, int>();
        }
        public string Socket
        {
            get => UldLampData.Socket;
            set => UldLampData.Socket = value.RemoveInvalidUldChars();
        }
        public string Ballast
        {
            // Exposed as Ballast but stored in the record's ControlGear field.
            get => UldLampData.ControlGear;
            set => UldLampData.ControlGear = value.RemoveInvalidUldChars();
        }
        public double Voltage
        {
            get => UldLampData.Voltage;
            set => UldLampData.Voltage = value;
        }
        public double EmergencyBallastLumenFactor
        {
            get => UldLampData.EmergencyBallastLumenFactor;
            set => UldLampData.EmergencyBallastLumenFactor = value;
        }
        public int MaintenanceLampType
        {
            get => (int)UldLampData.MaintenanceType;
            set => UldLampData.MaintenanceType = value.ToEnum<MaintenanceLampType, int>();
        }
        public int ArticleID
        {
            get => UldLampData.ArticleId;
            set => UldLampData.ArticleId = value;
        }
        public int TimeStamp
        {
            // Converted in both directions by the timestamp extension methods, so the int seen by
            // callers is not the stored TimeStamp value itself.
            get => UldLampData.TimeStamp.ToRalnerenTimestamp();
            set => UldLampData.TimeStamp = value.CreateRalnerenTimestamp();
        }
        public int LampDataSource
        {
            get => (int)UldLampData.DataSource;
            set => UldLampData.DataSource = value.ToEnum<LampDataSource, int>();
        }

        #region ArticleNo

        public string get_ArticleNo(short langid)
        {
            return ArticleNo[langid];
        }
        public void set_ArticleNo(short langid, string pVal)
        {
            ArticleNo[langid] = pVal;
        }
        public IIndexProperty<short, string> ArticleNo { get; private set; }

        #endregion
        #region ArticleName

        public string get_ArticleName(short langid)
        {
            return ArticleName[langid];
        }
        public void set_ArticleName(short langid, string pVal)
        {
            ArticleName[langid] = pVal;
        }
        public IIndexProperty<short, string> ArticleName { get; private set; }

        #endregion
        #region Description

        public string get_Description(short langid)
        {
            return Description[langid];
        }
        public void set_Description(short langid, string pVal)
        {
            Description[langid] = pVal;
        }
        public IIndexProperty<short, string> Description { get; private set; }

        #endregion
        
        public double BeamAngle
        {
            get => UldLampData.BeamAngle;
            set
            {
                // Both ends are allowed: 0 and 360 are accepted, while 360.1 throws.
                if (value < 0 || value > 360)
                    throw new WrappedCOMException("Value must lie within 0 - 360 (inclusive)",
                            new ArgumentOutOfRangeException(nameof(value)));

                UldLampData.BeamAngle = value;
            }
        }
        public int RGBColor
        {
            // The colour travels as a packed int, built through RgbColor on write and read back
            // with ToInt32.
            get => UldLampData.Color.ToInt32();
            set => UldLampData.Color = new RgbColor(value);
        }
        public int ColorTemperature
        {
            get => UldLampData.ColorTemperature;
            set => UldLampData.ColorTemperature = value;
        }
        public double Diameter
        {
            get => UldLampData.Diameter;
            set => UldLampData.Diameter = value;
        }
        public string EAN
        {
            get => UldLampData.EuropeanArticleNo;
            set => UldLampData.EuropeanArticleNo = value.RemoveInvalidUldChars();
        }
        public double GrossPrice
        {
            get => UldLampData.GrossPrice;
            set => UldLampData.GrossPrice = value;
        }
        public string Currency
        {
            get => UldLampData.Currency;
            set
            {
                // Requires exactly three characters; the check runs on the raw value before
                // RemoveInvalidUldChars.
                if (value.Length != 3)
                    throw new WrappedCOMException("Value most contain three letters", new ArgumentException());

                UldLampData.Currency = value.RemoveInvalidUldChars();
            }
        }
        public double LampAdaptionFactor
        {
            get => UldLampData.LampAdaptionFactor;
            set => UldLampData.LampAdaptionFactor = value;
        }
        public int EvaluationPowerType
        {
            get => (int)UldLampData.EvaluationPower;
            set => UldLampData.EvaluationPower = value.ToEnum<EvaluationPowerType, int>();
        }
        public double BallastLumenFactor
        {
            get => UldLampData.BallastLumenFactor;
            set => UldLampData.BallastLumenFactor = value;
        }
        object ILampDataDisp5.PhotometricObj
        {
            get => PhotometricObj;
            // The cast requires the concrete PhotometricObj type; any other object throws
            // InvalidCastException before the public setter runs.
            set => PhotometricObj = (PhotometricObj) value;
        }
        object ILampDataDisp4.PhotometricObj
        {
            get => PhotometricObj;
            set => PhotometricObj = (PhotometricObj) value;
        }
        public IPhotometricObj PhotometricObj
        {
            get
            {
                // Reading before a photometric object has been assigned raises a COM exception
                // instead of returning null.
                if (_photometricObj == null)
                    throw new WrappedCOMException("PhotometricObject is NULL", new NullReferenceException());

                return _photometricObj;
            }
            set
            {
                // The underlying object is taken from the concrete PhotometricObj type, so other
                // IPhotometricObj implementations throw InvalidCastException here. Null clears
                // both the wrapper and UldLampData.PhotometricObject.
                var uldPhotometricObject = value == null ? null : ((PhotometricObj) value).UldPhotometricObject;
                _photometricObj = value;
                UldLampData.PhotometricObject = uldPhotometricObject;
            }
        }

        #region Picture

        public byte[] get_PictureFromSize(int ulSize)
        {
            // Only requested sizes from 50 to 1024 inclusive are searched.
            if (ulSize < 50 || ulSize > 1024)
                throw new WrappedCOMException("Size must lie between 50 and 1024", new ArgumentException());

            // Returns the first picture in list order whose Size differs by less than 50. Asking
            // for 200 with stored sizes 260 and 230 skips 260 (difference 60) and returns 230
            // (difference 30).
            foreach (var picture in UldLampData.Pictures)
            {
                var sizeDiff = Math.Abs(ulSize - picture.Size);

                if (sizeDiff >= 0 && sizeDiff < 50)
                    return picture.PictureData.Data;
            }

            throw new WrappedCOMException("File with the given size could not be found", new ArgumentException());
        }
        /// <summary>
        /// Explicit dispatch versions return the same byte array typed as object.
        /// </summary>
        object ILampDataDisp4.get_PictureFromSize(int ulSize) => get_PictureFromSize(ulSize);
        object ILampDataDisp5.get_PictureFromSize(int ulSize) => get_PictureFromSize(ulSize);
        public IReadOnlyIndexProperty<int, byte[]> PictureFromSize { get; private set; }
        public byte[] get_Picture(int index)
        {
            // Index checks for the picture accessors use the current count of
            // UldLampData.Pictures.
            if (index < 0 || index >= UldLampData.Pictures.Count)
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());

            return UldLampData.Pictures[index].PictureData.Data;
        }
        object ILampDataDisp4.get_Picture(int index) => get_Picture(index);
        object ILampDataDisp5.get_Picture(int index) => get_Picture(index);
        public IReadOnlyIndexProperty<int, byte[]> Picture { get; private set; }
        public string get_PictureURL(int index)
        {
            if (index < 0 || index >= UldLampData.Pictures.Count)
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());

            return UldLampData.Pictures[index].Url;
        }
        public IReadOnlyIndexProperty<int, string> PictureURL { get; private set; }
        public int get_PictureSize(int index)
        {
            if (index < 0 || index >= UldLampData.Pictures.Count)
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());

            return UldLampData.Pictures[index].Size;
        }
        public IReadOnlyIndexProperty<int, int> PictureSize { get; private set; }
        public int NrPictures => UldLampData.Pictures.Count;
        /// <summary>
        /// A location that _fileHelper.TryGetUrl accepts is fetched through _downloader. Anything
        /// else is treated as a local file path that must exist, and is read whole into memory.
        /// </summary>
        public void AddPicture(string bstrURL)
        {
            byte[] data;
            string localPath;

            if (!_fileHelper.TryGetUrl(bstrURL, out localPath))
            {
                if (!System.IO.File.Exists(bstrURL))
                    throw new WrappedCOMException("File cannot be found", new ArgumentException());

                data = System.IO.File.ReadAllBytes(bstrURL);
            }
            else
                data = _downloader.Download(localPath);

            // Only PictureData is assigned here; the new picture is appended, so its index is the
            // previous NrPictures.
            var picture = new UldPicture
            {
                PictureData = new BinaryDataContainer(data)
            };
            UldLampData.Pictures.Add(picture);
        }
        /// <summary>
        /// Forwards to the by-value overload.
        /// </summary>
        public void AddPictureFromSafearray(ref object pVar)
        {
            AddPictureFromSafearray(pVar);
        }
        public void AddPictureFromSafearray(object pVar)
        {
            // The argument must be a byte[]; any other type throws InvalidCastException at the
            // cast.
            UldLampData.Pictures.Add(new UldPicture((byte[]) pVar));
        }
        public void RemovePicture(int index)
        {
            // Indexes passed to the picture accessors refer to current positions, so removing an
            // entry can change which picture a later index selects.
            if (index < 0 || index >= UldLampData.Pictures.Count)
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());

            UldLampData.Pictures.RemoveAt(index);
        }
        public void SavePicture(int index, string bstrFilename)
        {
            if (index < 0 || index >= UldLampData.Pictures.Count)
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());

            // The index is validated before the filename, so a bad index is reported even when the
            // filename is also null.
            if (bstrFilename == null)
                throw new WrappedCOMException("The filename may not be NULL", new ArgumentException());

            UldLampData.Pictures[index].ExportPicture(bstrFilename);
        }

        #endregion

        #region Spectrum

        /// <summary>
        /// Returns two separate unmanaged buffers, wavelengths and intensities, each holding
        /// pnValues elements.
        /// </summary>
        public void get_Spectrum(out int pnValues, IntPtr ppWaveLengths, IntPtr ppIntensities)
        {
            if (ppWaveLengths == IntPtr.Zero)
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(ppWaveLengths)));

            if (ppIntensities == IntPtr.Zero)
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(ppIntensities)));

            // Clears both output pointers and the count before throwing, so a caller that ignores
            // the error still sees zero and null rather than stale values.
            if (UldLampData.SpectrumData.Intensities.Length == 0 || UldLampData.SpectrumData.WaveLengths.Length == 0)
            {
                Marshal.WriteIntPtr(ppWaveLengths, IntPtr.Zero);
                Marshal.WriteIntPtr(ppIntensities, IntPtr.Zero);
                pnValues = 0;

                throw new WrappedCOMException("Spectrum is empty");
            }

            // The count comes from the intensity array and is used for both copies.
            pnValues = UldLampData.SpectrumData.Intensities.Length;
            var size = Marshal.SizeOf<double>();
            var ptr = Marshal.AllocHGlobal(size * pnValues);
            Marshal.Copy(UldLampData.SpectrumData.WaveLengths, 0, ptr, pnValues);
            Marshal.WriteIntPtr(ppWaveLengths, ptr);

            // A second independent allocation; as with the first, the memory is handed to the
            // caller and not freed here.
            ptr = Marshal.AllocHGlobal(size * pnValues);
            Marshal.Copy(UldLampData.SpectrumData.Intensities, 0, ptr, pnValues);
            Marshal.WriteIntPtr(ppIntensities, ptr);
        }
        /// <summary>
        /// Reads nValues ints from the wavelength reference and nValues doubles from the intensity
        /// reference.
        /// </summary>
        public unsafe void put_Spectrum(int nValues, ref int pWaveLengths, ref double pIntensities)
        {
            // Both arrays are replaced before the count is checked, so a count of zero clears any
            // existing spectrum.
            UldLampData.SpectrumData.Intensities = new double[nValues];
            UldLampData.SpectrumData.WaveLengths = new int[nValues];

            if (nValues <= 0)
                return;

            fixed (int* ptr = &pWaveLengths)
            {
                for (var i = 0; i < nValues; i++)
                    UldLampData.SpectrumData.WaveLengths[i] = ptr[i];
            }

            fixed (double* ptr2 = &pIntensities)
            {
                for (var i = 0; i < nValues; i++)
                    UldLampData.SpectrumData.Intensities[i] = ptr2[i];
            }
        }
        /// <summary>
        /// The variant form does not throw on an empty spectrum; both outputs stay null when either
        /// array is empty.
        /// </summary>
        public void get_Spectrum(out object pWaveLengths, out object pIntensities)
        {
            pWaveLengths = null;
            pIntensities = null;

            if (UldLampData.SpectrumData.Intensities.Length == 0 || UldLampData.SpectrumData.WaveLengths.Length == 0)
                return;

            pWaveLengths = UldLampData.SpectrumData.WaveLengths.Cast<object>().ToArray();
            pIntensities = UldLampData.SpectrumData.Intensities.Cast<object>().ToArray();
        }
        /// <summary>
        /// Forwards to the by-value overload.
        /// </summary>
        public void put_Spectrum(ref object pWaveLengths, ref object pIntensities)
        {
            put_Spectrum(pWaveLengths, pIntensities);
        }
        public void put_Spectrum(object pWaveLengths, object pIntensities)
        {
            // Wavelengths are unboxed as int and intensities as double, so a boxed double among
            // the wavelengths throws InvalidCastException. The two lengths are not compared.
            var wl = new StaticCollection((ICollection)pWaveLengths);
            var inten = new StaticCollection((ICollection)pIntensities);

            UldLampData.SpectrumData.WaveLengths = wl.Cast<int>().ToArray();
            UldLampData.SpectrumData.Intensities = inten.Cast<double>().ToArray();
        }
        /// <summary>
        /// Counts only the wavelength array.
        /// </summary>
        public int NrWaveLengths => UldLampData.SpectrumData.WaveLengths.Length;

        #endregion

        /// <summary>
        /// Lists the language ids that currently have a text container, as a boxed object array.
        /// </summary>
        public object AvailableLanguages => ((IDictionary<int, ILampDataTextContainer>)UldLampData.Texts).Keys.Cast<object>().ToArray();
        /// <summary>
        /// Joins manufacturer, article number and article name, falling back to Name when both
        /// article texts are empty. With manufacturer "M", article number "12" and no article name
        /// the result is "M 12 ", keeping the trailing space.
        /// </summary>
        public string FormatIDString(short langid)
        {
            var returnString = string.Empty;
            var tmpString = string.Empty;

            if (UldLampData.Manufacturer.Length > 0)
                returnString += UldLampData.Manufacturer + " ";

            // When the language has no text container, only the manufacturer part is returned, or
            // an empty string when that is empty too.
            if (!((IDictionary<int, ILampDataTextContainer>)UldLampData.Texts).ContainsKey(langid))
                return returnString;

            var artNumber = ((IDictionary<int, ILampDataTextContainer>)UldLampData.Texts)[langid].ArticleNo;

            if (artNumber.Length > 0)
                tmpString += artNumber + " ";

            var artName = ((IDictionary<int, ILampDataTextContainer>)UldLampData.Texts)[langid].ArticleName;

            if (artName.Length > 0)
                tmpString += artName;
            
            // The fallback applies only when both article parts contributed nothing.
            if (tmpString.Length == 0)
                tmpString = ((IDictionary<int, ILampDataTextContainer>)UldLampData.Texts)[langid].Name;

            returnString += tmpString;

            return returnString;
        }
        /// <summary>
        /// Stored in the record with invalid characters stripped on write, like the other text
        /// properties.
        /// </summary>
        public string SpectrumName
        {
            get => UldLampData.SpectrumName;
            set => UldLampData.SpectrumName = value.RemoveInvalidUldChars();
        }
    }
}
