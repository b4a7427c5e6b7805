using System;
using System.Collections.Concurrent;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Landeno.Ralneren.UnifiedLuminaireData.Extensions;
using M3DToolBox;
using M3DToolBox.Impl.MathTypes;
using M3DToolBoxLegacy;
using M3DToolBoxLegacy.Impl.Exceptions;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// COM clients see only the listed interfaces because of ClassInterfaceType.None, so every
    /// callable member must belong to one of them; each explicit Disp member below binds one
    /// interface version to the shared implementation.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class LightEmittingObj : EulumdatBase, ILightEmittingObj8, ILightEmittingObj7, ILightEmittingObj6,
        ILightEmittingObj5, ILightEmittingObj4, ILightEmittingObj3, ILightEmittingObj2, ILightEmittingObj,
        ILightEmittingObjDisp8, ILightEmittingObjDisp7, ILightEmittingObjDisp6, ILightEmittingObjDisp5,
        ILightEmittingObjDisp4, ILightEmittingObjDisp3, ILightEmittingObjDisp2, ILightEmittingObjDisp,
        IEquatable<LightEmittingObj>
    {
        /// <summary>
        /// Receives the wrapped object and a file path or byte array in LoadFile and
        /// LoadFromSafearray; UldCreator.DefaultInstance is used when the constructor gets null.
        /// </summary>
        private readonly IUldCreator _uldCreator;
        /// <summary>
        /// Used only by get_Luminance; LeoCalculatorLegacy.DefaultInstance is used when the
        /// constructor gets null.
        /// </summary>
        private readonly ILeoCalculatorLegacy _leoCalculator;
        /// <summary>
        /// Used only by get_I; PhotometryCalculatorLegacy.DefaultInstance is used when the
        /// constructor gets null.
        /// </summary>
        private readonly IPhotometryCalculatorLegacy _photometryCalculator;
        /// <summary>
        /// Pairs each lamp-data record of the wrapped object with a LampData wrapper, either made
        /// by the factory in the constructor or supplied by AddLampData and NrStdEquipments; every
        /// lamp index check in this class compares against its GetCount.
        /// </summary>
        private readonly IReferenceCache<IUldLampData, LampData> _lampDataCache;
        /// <summary>
        /// The wrapped data object: it is the identity behind Equals and GetHashCode and the target
        /// of nearly every property. It is never null after construction, because the constructor
        /// substitutes a new instance for null.
        /// </summary>
        internal readonly IUldLightEmittingObject UldLightEmittingObject;

        /// <summary>
        /// Photometric wrapper created in the constructor, recreated lazily by the PhotometricObj
        /// getter after it has been cleared, and handed to every LampData wrapper the cache
        /// creates.
        /// </summary>
        private IPhotometricObj _photometricObj;
        /// <summary>
        /// Filled on first use by the FilterController property from the parent product and reused
        /// afterwards, even if the parent changes later.
        /// </summary>
        private IFilterController _filterController;
        /// <summary>
        /// Wrapper-level parent, set by the constructor only when the argument is a DataItem, and
        /// by the DataItem setter. The index getter, FilterController and the IEulumdat forwarders
        /// read it, while many parent checks look at UldLightEmittingObject.Parent instead, so the
        /// two links must be kept together.
        /// </summary>
        private DataItem _parent;

        /// <summary>
        /// Two wrappers are equal when they wrap equal underlying objects, even if they are
        /// distinct wrapper instances; null is never equal.
        /// </summary>
        public bool Equals(LightEmittingObj other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals handles null and otherwise defers to the wrapped type's own
            // Equals.
            return Equals(UldLightEmittingObject, other.UldLightEmittingObject);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is LightEmittingObj other && Equals(other);
        }

        /// <summary>
        /// Matches Equals because both depend only on the wrapped object, and the field is
        /// readonly, so a wrapper never switches to another object.
        /// </summary>
        public override int GetHashCode()
        {
            return UldLightEmittingObject.GetHashCode();
        }

        /// <summary>
        /// Reference equality short-circuits, which covers both sides being null; otherwise both
        /// must be non-null and equal by Equals.
        /// </summary>
        public static bool operator ==(LightEmittingObj left, LightEmittingObj right)
        {
            return ReferenceEquals(left, right) || (!(left is null) && !(right is null) && left.Equals(right));
        }

        public static bool operator !=(LightEmittingObj left, LightEmittingObj right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LightEmittingObj"/> class.
        /// </summary>
        internal LightEmittingObj(IUldLightEmittingObject uldLightEmittingObject, IDataItem dataItem, IUldCreator uldCreator,
            ILeoCalculatorLegacy leoCalculator, IPhotometryCalculatorLegacy photometryCalculator)
        {
            // Every argument may be null: a new UldLightEmittingObject constructed with false, and
            // the default creator and calculators, are substituted; the public parameterless
            // constructor relies on this to build a standalone object.
            UldLightEmittingObject = uldLightEmittingObject ?? new UldLightEmittingObject(false);
            _uldCreator = uldCreator ?? UldCreator.DefaultInstance;
            _leoCalculator = leoCalculator ?? LeoCalculatorLegacy.DefaultInstance;
            _photometryCalculator = photometryCalculator ?? PhotometryCalculatorLegacy.DefaultInstance;

            // These index properties take the get_ and set_ methods of this class as delegates, so
            // indexer access and direct method calls run the same validation.
            LampData = new ReadOnlyObjectIndexProperty<int, ILampData>(get_LampData);
            Luminance = new ReadOnlyObjectIndexProperty<double, double, double, double>(get_Luminance);
            PositionIndex = new ReadOnlyObjectIndexProperty<double, double, double, double>(get_PositionIndex);
            LuminaireMaintenanceFactor = new ReadOnlyObjectIndexProperty<int, double, double>(get_LuminaireMaintenanceFactor);
            AvailableFilter = 
                new ReadOnlyObjectIndexProperty<int, FilterObj>(get_AvailableFilter);
            
            // Display names live in the wrapped object's text container, one per language id; the
            // setter delegate strips characters invalid for the data model, and the last delegate
            // supplies string.Empty as the default value.
            DisplayName = new StringIndexProperty<ILeoTextContainer, string>(
                UldLightEmittingObject.Texts,
                x => x.DisplayName,
                (x, y) => x.DisplayName = y.RemoveInvalidUldChars(),
                () => string.Empty);

            NrLamps = new DefaultIndexedProperty<int, int>(get_NrLamps, set_NrLamps);
            LampType = new DefaultIndexedProperty<int, string>(get_LampType, set_LampType);
            TotalFlux = new DefaultIndexedProperty<int, double>(get_TotalFlux, set_TotalFlux);
            LampColor = new DefaultIndexedProperty<int, string>(get_LampColor, set_LampColor);
            ColorIndex = new DefaultIndexedProperty<int, int>(get_ColorIndex, set_ColorIndex);
            TotalLoad = new DefaultIndexedProperty<int, double>(get_TotalLoad, set_TotalLoad);

            // Any other IDataItem implementation leaves _parent null, and the wrapped object's
            // Parent is not touched here; only the DataItem setter links both.
            _parent = dataItem as DataItem;
            // Must be assigned before the cache below is built, because the cache factory passes
            // _photometricObj to each new LampDataClass.
            _photometricObj = new PhotometricObjClass(UldLightEmittingObject.PhotometricObject, this, null, null);

            // The lambda reads the _photometricObj field each time it runs, so wrappers created
            // after PhotometricObj is replaced receive the photometric wrapper current at that
            // moment.
            _lampDataCache = new ReferenceCache<IUldLampData, LampData>(lampData =>
                    new LampDataClass(lampData, this, _photometricObj, null, null),
                UldLightEmittingObject.LampDatas);
        }

        /// <summary>
        /// COM-creatable entry point; every dependency falls back to its default.
        /// </summary>
        public LightEmittingObj() : this(null, null, null, null, null)
        { }


        /// <summary>
        /// Writes pass through RemoveInvalidUldChars, so a name read back can differ from the one
        /// written.
        /// </summary>
        public string Name
        {
            get => UldLightEmittingObject.Name;
            set => UldLightEmittingObject.Name = value.RemoveInvalidUldChars();
        }

        public double DimValue
        {
            get => UldLightEmittingObject.DimValue;
            set
            {
                // Both bounds are inclusive: 0 and 100 are accepted, while -0.1 and 100.1 throw.
                if (value is < 0 or > 100)
                {
                    throw new WrappedCOMException("Value must be within 0-100 (exclusive)",
                        new ArgumentOutOfRangeException());
                }

                UldLightEmittingObject.DimValue = value;
            }
        }

        /// <summary>
        /// The tagVec3D accessors serve the early-bound interfaces; the Disp members use object
        /// arrays for the same three values, and both routes end in the same validating setters.
        /// </summary>
        public tagVec3D get_Position()
        {
            return GetPositionAsTagVec3D();
        }

        public tagVec3D get_Rotation()
        {
            return GetRotationAsTagVec3D();
        }

        public tagVec3D get_Size()
        {
            return GetSizeAsTagVec3D();
        }

        public void set_Position(tagVec3D pVal)
        {
            SetPosition(pVal);
        }

        public void set_Rotation(tagVec3D pVal)
        {
            SetRotation(pVal);
        }

        public void set_Size(tagVec3D pVal)
        {
            SetSize(pVal);
        }

        /// <summary>
        /// A VARIANT array from a late-bound caller arrives as object[]; a double[] does not match
        /// this pattern and is rejected as an invalid type.
        /// </summary>
        private void SetPosition(object arg)
        {
            if (!(arg is object[] pVal))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            // Each element must be a boxed double: a boxed int throws InvalidCastException on
            // unboxing, fewer than three elements throw IndexOutOfRangeException, and extra
            // elements are ignored.
            SetPosition((double)pVal[0], (double)pVal[1], (double)pVal[2]);
        }

        private void SetPosition(tagVec3D arg)
        {
            SetPosition(arg.m_X, arg.m_Y, arg.m_Z);
        }

        private void SetPosition(double x, double y, double z)
        {
            // Every coordinate must lie in the closed range -500 to 500; one bad axis rejects the
            // whole call.
            if (x > 500 || y > 500 || z > 500 || x < -500 || y < -500 || z < -500)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            // Written only after validation, so a rejected call leaves the previous position
            // intact.
            UldLightEmittingObject.Position.X = x;
            UldLightEmittingObject.Position.Y = y;
            UldLightEmittingObject.Position.Z = z;
        }

        private tagVec3D GetPositionAsTagVec3D()
        {
            return new tagVec3D
            {
                m_X = UldLightEmittingObject.Position.X,
                m_Y = UldLightEmittingObject.Position.Y,
                m_Z = UldLightEmittingObject.Position.Z
            };
        }

        /// <summary>
        /// Boxes X, Y and Z into a three-element object array, the same layout SetPosition(object)
        /// expects back.
        /// </summary>
        private object GetPositionAsObj()
        {
            return new object[]
            {
                UldLightEmittingObject.Position.X,
                UldLightEmittingObject.Position.Y,
                UldLightEmittingObject.Position.Z
            };
        }

        /// <summary>
        /// Same object[] contract as SetPosition(object): three boxed doubles in X, Y, Z order.
        /// </summary>
        private void SetRotation(object arg)
        {
            if (!(arg is object[] pVal))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            SetRotation((double)pVal[0], (double)pVal[1], (double)pVal[2]);
        }

        private void SetRotation(tagVec3D arg)
        {
            SetRotation(arg.m_X, arg.m_Y, arg.m_Z);
        }

        private void SetRotation(double x, double y, double z)
        {
            // Each angle must lie within -360 to 360 inclusive; angles are not normalized, so 370
            // throws instead of becoming 10.
            if (x > 360 || y > 360 || z > 360 || x < -360 || y < -360 || z < -360)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            UldLightEmittingObject.Rotation.X = x;
            UldLightEmittingObject.Rotation.Y = y;
            UldLightEmittingObject.Rotation.Z = z;
        }

        private tagVec3D GetRotationAsTagVec3D()
        {
            return new tagVec3D
            {
                m_X = UldLightEmittingObject.Rotation.X,
                m_Y = UldLightEmittingObject.Rotation.Y,
                m_Z = UldLightEmittingObject.Rotation.Z
            };
        }

        private object GetRotationAsObj()
        {
            return new object[]
            {
                UldLightEmittingObject.Rotation.X,
                UldLightEmittingObject.Rotation.Y,
                UldLightEmittingObject.Rotation.Z
            };
        }

        private void SetSize(object arg)
        {
            if (!(arg is object[] pVal))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            SetSize((double)pVal[0], (double)pVal[1], (double)pVal[2]);
        }

        private void SetSize(tagVec3D arg)
        {
            SetSize(arg.m_X, arg.m_Y, arg.m_Z);
        }

        /// <summary>
        /// The size must be flat: at least two axes of 0.001 or more and a negligible volume. The
        /// three checks run in order and the first failure throws before any axis is written.
        /// </summary>
        private void SetSize(double x, double y, double z)
        {
            // Only an upper bound of 500 is checked in this step; there is no lower bound here.
            if (x > 500 || y > 500 || z > 500)
            {
                throw new WrappedCOMException(
                    "Argument out of range", new ArgumentOutOfRangeException());
            }

            // Rejects any pair of axes that are both below 0.001. Example: (0.6, 0, 0) fails
            // because y and z are both below, while (0.6, 0.2, 0) passes.
            if (x < 0.001 && y < 0.001 || y < 0.001 && z < 0.001 || z < 0.001 && x < 0.001)
            {
                throw new WrappedCOMException(
                    "At least two sizes have to be >= 0.001", new ArgumentOutOfRangeException());
            }

            // Rejects a real third dimension by volume: (0.6, 0.2, 0) has product 0 and passes,
            // while (0.6, 0.2, 0.01) has product 0.0012 and throws. A thin third axis whose
            // product stays at or below 0.001 is still accepted.
            if (x * y * z > 0.001)
            {
                throw new WrappedCOMException(
                        "A leo cannot have 3 dimensions", new ArgumentOutOfRangeException());
            }

            UldLightEmittingObject.Size.X = x;
            UldLightEmittingObject.Size.Y = y;
            UldLightEmittingObject.Size.Z = z;
        }

        private tagVec3D GetSizeAsTagVec3D()
        {
            return new tagVec3D
            {
                m_X = UldLightEmittingObject.Size.X,
                m_Y = UldLightEmittingObject.Size.Y,
                m_Z = UldLightEmittingObject.Size.Z
            };
        }

        private object GetSizeAsObj()
        {
            return new object[]
            {
                UldLightEmittingObject.Size.X,
                UldLightEmittingObject.Size.Y,
                UldLightEmittingObject.Size.Z
            };
        }

        #region ILightEmittingObj8

        /// <summary>
        /// Every dispatch version from here down to version 1 forwards to the same object-array
        /// helpers, so validation changes belong in the private Set and Get methods, not in these
        /// members.
        /// </summary>
        object ILightEmittingObjDisp8.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object ILightEmittingObjDisp8.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object ILightEmittingObjDisp8.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        #endregion

        #region ILightEmittingObj7

        object ILightEmittingObjDisp7.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);

        }

        object ILightEmittingObjDisp7.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }
        
        object ILightEmittingObjDisp7.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }
        #endregion

        #region ILightEmittingObj6

        object ILightEmittingObjDisp6.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);

        }

        object ILightEmittingObjDisp6.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }
        
        object ILightEmittingObjDisp6.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }
        #endregion

        #region ILightEmittingObj5

        object ILightEmittingObjDisp5.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object ILightEmittingObjDisp5.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }
        
        object ILightEmittingObjDisp5.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        #endregion

        #region ILightEmittingObj4

        object ILightEmittingObjDisp4.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object ILightEmittingObjDisp4.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }
        
        object ILightEmittingObjDisp4.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }
        #endregion

        #region ILightEmittingObj3

        object ILightEmittingObjDisp3.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);

        }

        object ILightEmittingObjDisp3.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }
        
        object ILightEmittingObjDisp3.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }
        #endregion

        #region ILightEmittingObj2

        object ILightEmittingObjDisp2.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object ILightEmittingObjDisp2.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }
        
        object ILightEmittingObjDisp2.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        #endregion

        #region ILightEmittingObj



        object ILightEmittingObjDisp.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }


        object ILightEmittingObjDisp.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object ILightEmittingObjDisp.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);

        }

        #endregion
        /// <summary>
        /// Exposed as the integer value of LightEmittingPartShape; LumWidth reads this to report
        /// zero width for the Point shape.
        /// </summary>
        public int Shape2D
        {
            get => (int)UldLightEmittingObject.Shape2D;
            set => UldLightEmittingObject.Shape2D = value.ToEnum<LightEmittingPartShape, int>();
        }
        #region IPhotometricObjLink8

        /// <summary>
        /// The dispatch setters cast to the concrete PhotometricObj class, so any other
        /// implementation throws InvalidCastException; null passes the cast and clears the link in
        /// the public setter.
        /// </summary>
        object ILightEmittingObjDisp8.PhotometricObj
        {
            get => PhotometricObj;
            set => PhotometricObj = (PhotometricObj)value;
        }

        #endregion

        #region IPhotometricObjLink7

        object ILightEmittingObjDisp7.PhotometricObj
        {
            get => PhotometricObj;
            set => PhotometricObj = (PhotometricObj)value;
        }

        #endregion

        #region IPhotometricObjLink6

        object ILightEmittingObjDisp6.PhotometricObj
        {
            get => PhotometricObj;
            set => PhotometricObj = (PhotometricObj)value;
        }

        #endregion

        #region IPhotometricObjLink5

        object ILightEmittingObjDisp5.PhotometricObj
        {
            get => PhotometricObj;
            set => PhotometricObj = (PhotometricObj)value;
        }

        #endregion

        #region IPhotometricObjLink4

        object ILightEmittingObjDisp4.PhotometricObj
        {
            get => PhotometricObj;
            set => PhotometricObj = (PhotometricObj)value;
        }

        #endregion

        #region IPhotometricObjLink3

        object ILightEmittingObjDisp3.PhotometricObj
        {
            get => PhotometricObj;
            set => PhotometricObj = (PhotometricObj)value;
        }

        #endregion

        #region IPhotometricObjLink2

        object ILightEmittingObjDisp2.PhotometricObj
        {
            get => PhotometricObj;
            set => PhotometricObj = (PhotometricObj)value;
        }

        #endregion

        #region IPhotometricObjLink

        object ILightEmittingObjDisp.PhotometricObj
        {
            get => PhotometricObj;
            set => PhotometricObj = (PhotometricObj)value;
        }

        #endregion

        public IPhotometricObj PhotometricObj
        {
            // Recreates the wrapper lazily after it was cleared; when the wrapped object has no
            // photometric object the getter throws instead of returning null.
            get => _photometricObj ??= new PhotometricObjClass(
                UldLightEmittingObject.PhotometricObject ?? throw new WrappedCOMException("Leo has no photometric object", new NullReferenceException()), this, null /*to be set*/, null /*to be set*/);
            set
            {
                // Null unlinks both sides; afterwards every member here that checks
                // PhotometricObject for null throws until a new one is set.
                if (value is null)
                {
                    UldLightEmittingObject.PhotometricObject = null;
                    _photometricObj = null;
                    return;
                }

                // Add to cache to have the same instance as the lightemittingpart
                var photom = (PhotometricObj)value;
                // Remove outer reference, not needed
                photom.LampData = null;
                // The wrapper field and the wrapped object's photometric object are switched
                // together, so PhotometricObj and the raw photometric data never point to
                // different objects.
                _photometricObj = photom;

                UldLightEmittingObject.PhotometricObject = photom.UldPhotometricObject;
                // Back-link from the photometric data to this light emitting object; it must
                // follow the assignment above because it is set through the newly assigned object.
                UldLightEmittingObject.PhotometricObject.UldLightEmittingObject = UldLightEmittingObject;
            }
        }

        /// <summary>
        /// The tilt and rotation range properties are plain pass-throughs without the range checks
        /// that Position and Rotation apply.
        /// </summary>
        public double TiltMin
        {
            get => UldLightEmittingObject.TiltMin;
            set => UldLightEmittingObject.TiltMin = value;
        }

        public double TiltMax
        {
            get => UldLightEmittingObject.TiltMax;
            set => UldLightEmittingObject.TiltMax = value;
        }

        public double TiltDist
        {
            get => UldLightEmittingObject.TiltDist;
            set => UldLightEmittingObject.TiltDist = value;
        }

        public double RotMin
        {
            get => UldLightEmittingObject.RotMin;
            set => UldLightEmittingObject.RotMin = value;
        }

        public double RotMax
        {
            get => UldLightEmittingObject.RotMax;
            set => UldLightEmittingObject.RotMax = value;
        }

        public double RotDist
        {
            get => UldLightEmittingObject.RotDist;
            set => UldLightEmittingObject.RotDist = value;
        }

        public double LVKRotation
        {
            get => UldLightEmittingObject.LvkRotation;
            set => UldLightEmittingObject.LvkRotation = value;
        }

        /// <summary>
        /// Integer form of the distribution type; conversion to the enum is done by the ToEnum
        /// extension.
        /// </summary>
        public int LumDistType
        {
            get => (int)UldLightEmittingObject.DistType;
            set => UldLightEmittingObject.DistType = value.ToEnum<LumDistType, int>();
        }

        /// <summary>
        /// Counts cache entries, the same count every lamp index check uses.
        /// </summary>
        public int NrLampData => _lampDataCache.GetCount();

        #region ILightEmittingObj8

        /// <summary>
        /// Each dispatch version returns the same lamp data as the public get_LampData, typed as
        /// object, and reuses the one LampData index property.
        /// </summary>
        object ILightEmittingObjDisp8.get_LampData(int index) => get_LampData(index);

        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp8.LampData => LampData;

        #endregion

        #region ILightEmittingObj7

        object ILightEmittingObjDisp7.get_LampData(int index) => get_LampData(index);

        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp7.LampData => LampData;

        #endregion

        #region ILightEmittingObj6

        object ILightEmittingObjDisp6.get_LampData(int index) => get_LampData(index);

        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp6.LampData => LampData;

        #endregion

        #region ILightEmittingObj5

        /// <summary>
        /// The base ILightEmittingObj accessor, typed as ILampData rather than object.
        /// </summary>
        ILampData ILightEmittingObj.get_LampData(int index)
        {
            return get_LampData(index);
        }

        object ILightEmittingObjDisp5.get_LampData(int index) => get_LampData(index);

        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp5.LampData => LampData;

        #endregion

        #region ILightEmittingObj4

        object ILightEmittingObjDisp4.get_LampData(int index) => get_LampData(index);

        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp4.LampData => LampData;

        #endregion

        #region ILightEmittingObj3

        object ILightEmittingObjDisp3.get_LampData(int index) => get_LampData(index);

        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp3.LampData => LampData;

        #endregion

        #region ILightEmittingObj2

        object ILightEmittingObjDisp2.get_LampData(int index) => get_LampData(index);

        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp2.LampData => LampData;

        #endregion

        #region ILightEmittingObj

        object ILightEmittingObjDisp.get_LampData(int index) => get_LampData(index);
        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp.LampData => LampData;

        #endregion

        public ILampData get_LampData(int index)
        {
            // Valid indices run from 0 to GetCount() - 1; with two lamp records, both 2 and -1
            // throw.
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return _lampDataCache.GetAt(index);
        }

        public IReadOnlyIndexProperty<int, ILampData> LampData { get; private set; }

        /// <summary>
        /// The argument must be a LampData instance: the back-reference is assigned first, and for
        /// other ILampData implementations the cast below then throws after that assignment.
        /// </summary>
        public void AddLampData(ILampData pNewVal)
        {
            if (pNewVal is null)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            pNewVal.LightEmittingObj = this; // For each to set references
            // Registers the wrapper under its own underlying record, so the cache pairs that
            // record with this caller-supplied wrapper instead of creating one.
            _lampDataCache.AddToList(((LampData)pNewVal).UldLampData, (LampData)pNewVal);
        }

        /// <summary>
        /// Casts before delegating, so a non-ILampData argument throws InvalidCastException; null
        /// survives the cast and is rejected by the typed overload.
        /// </summary>
        public void AddLampData(object pNewVal)
        {
            AddLampData((ILampData)pNewVal);
        }

        /// <summary>
        /// Checks run in order: null, then existence, where an empty path counts as not found, then
        /// parsing. The creator receives the existing wrapped object rather than returning a new
        /// one, and a false result throws.
        /// </summary>
        public void LoadFile(string bstrFilename)
        {
            if (bstrFilename is null)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            if (!File.Exists(bstrFilename))
            {
                throw new WrappedCOMException("File not found", new FileNotFoundException());
            }

            if (!_uldCreator.TryEnrichLightEmittingObj(UldLightEmittingObject, bstrFilename))
            {
                throw new WrappedCOMException("Photometry is not parsable");
            }
        }

        /// <summary>
        /// Removal goes only through the cache; the same bounds rule as get_LampData applies.
        /// </summary>
        public void RemoveLampData(int index)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            // Clear caches with wrappers
            _lampDataCache.RemoveAt(index);
        }

        public double get_Luminance(double dFlux, double dC, double dG)
        {
            // Rejects flux of zero or less, C outside -360 to 360 and gamma outside 0 to 180, with
            // inclusive bounds. Example: (1000, 90, 180) is accepted, while (0, 90, 45) throws.
            if (dFlux <= 0 || dC < -360 || dC > 360 || dG < 0 || dG > 180)
            {
                throw new WrappedCOMException(
                    "Flux must be >= 0; dC within -360 - 360 (exclusive); dG within 0 - 180 (exclusive)",
                    new ArgumentException());
            }

            // The calculator takes C, gamma and then flux, while this method takes flux first.
            return _leoCalculator.CalculateLuminanceDegreeLegacy(UldLightEmittingObject, dC, dG, dFlux);
        }


        public IReadOnlyIndexProperty<double, double, double, double> Luminance { get; private set; }

        /// <summary>
        /// Divides both heights by R and interpolates on the two ratios; for example H=2, T=1, R=4
        /// gives Interpolate(0.5, 0.25). There are no argument checks, so R=0 produces infinite or
        /// NaN ratios under double division.
        /// </summary>
        public double get_PositionIndex(double H, double T, double R)
        {
            return Interpolator.DefaultInstance.Interpolate(H / R, T / R);
        }

        public IReadOnlyIndexProperty<double, double, double, double> PositionIndex { get; private set; }


        /// <summary>
        /// Returns a bit mask of MissingValues flags, recomputed on every read.
        /// </summary>
        public int MissingValues
        {
            get
            {
                // Needs the wrapped object's parent rather than _parent, because the creator flag
                // and product size come from the data model.
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent is NULL", new NullReferenceException());
                }

                var creatorFlag = UldLightEmittingObject.Parent.Product.CreatorFlag;
                // Only data from the five creator flags listed, None included, is examined; any
                // other creator reports 0, meaning nothing missing.
                if (creatorFlag != UldCreatorFlag.OptividFile &&
                    creatorFlag != UldCreatorFlag.RelumeFile &&
                    creatorFlag != UldCreatorFlag.ZumtobelRelmFile &&
                    creatorFlag != UldCreatorFlag.ThornRelmFile &&
                    creatorFlag != UldCreatorFlag.None)
                {
                    return 0;
                }

                // Flags are ORed in, so several can be reported at once; for example, no lamps and
                // a zero product length give MV_LAMP | MV_SIZE_GEOMETRY.
                var missingValues = global::Landeno.Ralneren.UnifiedLuminaireData.MissingValues.MV_NONE;

                // Only X and Y of this object's size are checked; Z is ignored.
                if (UldLightEmittingObject.Size.X.IsZero() ||
                    UldLightEmittingObject.Size.Y.IsZero())
                {
                    missingValues |= global::Landeno.Ralneren.UnifiedLuminaireData.MissingValues.MV_SIZE_LEO;
                }

                // An empty lamp list sets MV_LAMP and skips the flux check; otherwise only the
                // first lamp record's TotalFlux is examined, and an exact zero sets MV_FLUX.
                if (UldLightEmittingObject.LampDatas.Count == 0)
                {
                    missingValues |= global::Landeno.Ralneren.UnifiedLuminaireData.MissingValues.MV_LAMP;
                }
                else if (UldLightEmittingObject.LampDatas[0].TotalFlux == 0)
                {
                    missingValues |= global::Landeno.Ralneren.UnifiedLuminaireData.MissingValues.MV_FLUX;
                }

                // The product size is the parent data item's own Size, separate from this object's
                // Size.
                var productSize = UldLightEmittingObject.Parent.Size;
                if (productSize.X.IsZero() ||
                    productSize.Y.IsZero())
                {
                    missingValues |= global::Landeno.Ralneren.UnifiedLuminaireData.MissingValues.MV_SIZE_GEOMETRY;
                }

                return (int)missingValues;
            }
            set
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Reading throws when no wrapper parent is linked. Writing updates both links: _parent
        /// becomes the value if it is a DataItem and null otherwise, and the wrapped object's
        /// Parent becomes that DataItem's UldDataItem or null.
        /// </summary>
        public IDataItem DataItem
        {
            get => _parent ?? throw new WrappedCOMException("Parent is NULL", new NullReferenceException());
            set => UldLightEmittingObject.Parent = (_parent = value as DataItem)?.UldDataItem;
        }

        #region IEulumdat8

        /// <summary>
        /// All dispatch versions return the same parent as the public property and offer no setter.
        /// </summary>
        object ILightEmittingObjDisp.DataItem => DataItem;

        #endregion

        #region IEulumdat7

        object ILightEmittingObjDisp2.DataItem => DataItem;

        #endregion

        #region IEulumdat6

        object ILightEmittingObjDisp3.DataItem => DataItem;

        #endregion

        #region IEulumdat5

        object ILightEmittingObjDisp4.DataItem => DataItem;

        #endregion

        #region IEulumdat4

        object ILightEmittingObjDisp5.DataItem => DataItem;

        #endregion

        #region IEulumdat3

        object ILightEmittingObjDisp6.DataItem => DataItem;

        #endregion

        #region IEulumdat2

        object ILightEmittingObjDisp7.DataItem => DataItem;

        #endregion

        #region IEulumdat

        object ILightEmittingObjDisp8.DataItem => DataItem;

        #endregion

        /// <summary>
        /// Position of this object in the parent's regular list, or in its emergency list when
        /// absent from the first; -1 when there is no parent or it is in neither. Both lists start
        /// at 0, so the number alone does not tell which list it came from.
        /// </summary>
        public int index
        {
            get
            {
                if (_parent == null)
                {
                    return -1;
                }

                int index = _parent.UldDataItem.LightEmittingObjs.IndexOf(UldLightEmittingObject);
                if (index == -1)
                {
                    index = _parent.UldDataItem.EmergencyLightEmittingObjs.IndexOf(UldLightEmittingObject);
                }

                return index;
            }
            set
            {
                // Valid to set; not needed
            }
        }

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
        /// The C0, C90, C180 and C270 heights are stored unscaled here; the LumHeight overrides
        /// further down expose the same values multiplied by 1000.
        /// </summary>
        public double HeightC0
        {
            get => UldLightEmittingObject.HeightC0;
            set => UldLightEmittingObject.HeightC0 = value;
        }

        public double HeightC90
        {
            get => UldLightEmittingObject.HeightC90;
            set => UldLightEmittingObject.HeightC90 = value;
        }

        public double HeightC180
        {
            get => UldLightEmittingObject.HeightC180;
            set => UldLightEmittingObject.HeightC180 = value;
        }

        public double HeightC270
        {
            get => UldLightEmittingObject.HeightC270;
            set => UldLightEmittingObject.HeightC270 = value;
        }

        /// <summary>
        /// Boolean flags use the COM integer convention: any non-zero input, such as -1 or 1, is
        /// stored as true and reads back as 1.
        /// </summary>
        public int IsEmergency
        {
            get => UldLightEmittingObject.IsEmergency ? 1 : 0;
            set => UldLightEmittingObject.IsEmergency = value != 0;
        }

        /// <summary>
        /// Null or empty names throw; otherwise the exporter's LDT bytes, built from the wrapped
        /// photometric object, are written with File.WriteAllBytes, which replaces an existing
        /// file.
        /// </summary>
        public void SaveFile(string bstrFilename, int format)
        {
            if (string.IsNullOrEmpty(bstrFilename))
            {
                throw new WrappedCOMException("Filename may not be empty", new ArgumentException());
            }

            File.WriteAllBytes(bstrFilename, Exporter.DefaultInstance.CreateLdtFile(UldLightEmittingObject.PhotometricObject));
        }

        /// <summary>
        /// Returns the same bytes SaveFile would write.
        /// </summary>
        public byte[] SaveAsSafearray(int format)
        {
            return Exporter.DefaultInstance.CreateLdtFile(UldLightEmittingObject.PhotometricObject);
        }

        /// <summary>
        /// By-ref form for callers that pass the VARIANT by reference; it forwards the current
        /// value.
        /// </summary>
        public void LoadFromSafearray(ref object pVar)
        {
            LoadFromSafearray(pVar);
        }

        /// <summary>
        /// The VARIANT must hold a byte array: other types throw InvalidCastException at the cast,
        /// and unparsable content throws once the creator reports failure.
        /// </summary>
        public void LoadFromSafearray(object pVar)
        {
            if (pVar is null)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException(nameof(pVar)));
            }

            var data = (byte[])pVar;
            if (!_uldCreator.TryEnrichLightEmittingObj(UldLightEmittingObject, data))
            {
                throw new WrappedCOMException("Photometry is not parsable");
            }
        }

        /// <summary>
        /// Integer format codes are converted to PictureFormat and handled by the typed overload.
        /// </summary>
        public byte[] GetLVKPictureAsSafearray(int format, int Size)
        {
            return GetLVKPictureAsSafearray(format.ToEnum<PictureFormat, int>(), Size);
        }

        /// <summary>
        /// Size goes straight to the exporter as the picture size; the diagram is built from the
        /// whole wrapped object, not only its photometric object.
        /// </summary>
        public byte[] GetLVKPictureAsSafearray(PictureFormat format, int Size)
        {
            return Exporter.DefaultInstance.CreatePolarDiagram(
                UldLightEmittingObject, Size, format.ToGfxFormat());
        }

        /// <summary>
        /// Returns exactly what the DisplayName indexer returns for that language id.
        /// </summary>
        public string get_DisplayName(short langid)
        {
            return DisplayName[langid];
        }

        /// <summary>
        /// Null or empty names are rejected here, before the indexer's setter strips characters
        /// that are invalid for the data model.
        /// </summary>
        public void set_DisplayName(short langid, string pVal)
        {
            if (string.IsNullOrEmpty(pVal))
            {
                throw new WrappedCOMException("Argument is NULL or empty", new ArgumentException());
            }

            DisplayName[langid] = pVal;
        }

        public IIndexProperty<short, string> DisplayName { get; private set; }

        public void set_LuminaireMaintenanceIntervals(ref object value)
        {
            set_LuminaireMaintenanceIntervals(value);
        }

        public void set_LuminaireMaintenanceIntervals(object value)
        {
            // Want empty array if no input
            var arr = value as double[] ?? Array.Empty<double>();

            // Any input that is not a double[], including null or an object[] from a VARIANT
            // array, replaces the intervals with an empty array.
            UldLightEmittingObject.MaintenanceFactors.Intervals = arr;
        }

        /// <summary>
        /// Returns the stored interval array as a VARIANT; unlike the pointer overload it does not
        /// consult IsIntervalsValid.
        /// </summary>
        public object get_LuminaireMaintenanceIntervals()
        {
            return UldLightEmittingObject.MaintenanceFactors.Intervals;
        }

        /// <summary>
        /// Pointer-style getter: writes a count and a pointer into the caller's slot ppValues. On
        /// success the memory comes from AllocHGlobal and is not freed here, so the caller owns it
        /// and must release it with FreeHGlobal.
        /// </summary>
        public void get_LuminaireMaintenanceIntervals(out int pnValues, nint ppValues)
        {
            if (ppValues == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            // Invalid intervals are reported as count 0 and a null pointer rather than as an
            // error.
            if (!UldLightEmittingObject.MaintenanceFactors.IsIntervalsValid())
            {
                pnValues = 0;
                Marshal.WriteIntPtr(ppValues, IntPtr.Zero);
            }
            else
            {
                pnValues = UldLightEmittingObject.MaintenanceFactors.Intervals.Length;
                // Eight bytes per value, the size of a double; for example five intervals allocate
                // 40 bytes.
                var pArr = Marshal.AllocHGlobal(8 * pnValues);
                Marshal.Copy(UldLightEmittingObject.MaintenanceFactors.Intervals, 0, pArr, pnValues);
                Marshal.WriteIntPtr(ppValues, pArr);
            }
        }

        /// <summary>
        /// pValues is the first element of a native array of nValues doubles; fixed pins it and the
        /// loop reads consecutive elements by pointer offset, so the caller must supply at least
        /// nValues contiguous values.
        /// </summary>
        public unsafe void put_LuminaireMaintenanceIntervals(int nValues, ref double pValues)
        {
            // Zero or negative counts clear the intervals instead of throwing.
            if (nValues <= 0)
            {
                UldLightEmittingObject.MaintenanceFactors.Intervals = Array.Empty<double>();
                return;
            }

            // The stored array is replaced before copying, and the loop then writes each element
            // through the Intervals property.
            UldLightEmittingObject.MaintenanceFactors.Intervals = new double[nValues];
            fixed (double* ptr = &pValues)
            {
                for (int i = 0; i < nValues; i++)
                {
                    UldLightEmittingObject.MaintenanceFactors.Intervals[i] = ptr[i];
                }
            }
        }

        /// <summary>
        /// Counts the stored intervals even when IsIntervalsValid would reject them.
        /// </summary>
        public int NrLuminaireMaintenanceIntervals => UldLightEmittingObject.MaintenanceFactors.Intervals.Length;

        /// <summary>
        /// environmentCondition runs from 0 to 3; the pointer contract matches
        /// get_LuminaireMaintenanceIntervals, including caller ownership of the AllocHGlobal block.
        /// </summary>
        public void get_LuminaireMaintenanceFactors(int environmentCondition, out int pnValues, nint ppValues)
        {
            if (ppValues == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            if (environmentCondition < 0 || environmentCondition >= 4)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            var e = environmentCondition.ToEnum<EnvironmentConditions, int>();

            // Factors that IsFactoryValid rejects are reported as count 0 and a null pointer.
            if (!UldLightEmittingObject.MaintenanceFactors.IsFactoryValid(e))
            {
                pnValues = 0;
                Marshal.WriteIntPtr(ppValues, IntPtr.Zero);
                return;
            }

            double[] factors;
            // Every factor getter and setter in this class uses the same mapping: VeryClean reads
            // CleanFactors, NoPolluted reads VeryCleanFactors, and Dirty and Normal use their
            // same-named arrays.
            switch (environmentCondition.ToEnum<EnvironmentConditions, int>())
            {
                case EnvironmentConditions.VeryClean: factors = UldLightEmittingObject.MaintenanceFactors.CleanFactors; break;
                case EnvironmentConditions.Dirty: factors = UldLightEmittingObject.MaintenanceFactors.DirtyFactors; break;
                case EnvironmentConditions.Normal: factors = UldLightEmittingObject.MaintenanceFactors.NormalFactors; break;
                case EnvironmentConditions.NoPolluted: factors = UldLightEmittingObject.MaintenanceFactors.VeryCleanFactors; break;
                default: throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            // Copies every factor of the chosen environment, eight bytes each.
            pnValues = factors.Length;
            var pArr = Marshal.AllocHGlobal(8 * pnValues);
            Marshal.Copy(factors, 0, pArr, pnValues);
            Marshal.WriteIntPtr(ppValues, pArr);
        }

        /// <summary>
        /// Replaces the factors of one environment with nValues doubles read from the native array
        /// starting at pValues; zero or negative counts store an empty array.
        /// </summary>
        public unsafe void put_LuminaireMaintenanceFactors(int environmentCondition, int nValues, ref double pValues)
        {
            if (environmentCondition is < 0 or >= 4)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            // The index check above and the switch below both throw before anything is stored, so
            // a bad environment leaves the old factors untouched.
            var resultArray = nValues > 0 ? new double[nValues] : Array.Empty<double>();
            var e = environmentCondition.ToEnum<EnvironmentConditions, int>();

            // The array is assigned to the store before it is filled below, so the copied values
            // reach the stored factors only as long as the setter keeps this same array instance.
            switch (e)
            {
                case EnvironmentConditions.NoPolluted: UldLightEmittingObject.MaintenanceFactors.VeryCleanFactors = resultArray; break;
                case EnvironmentConditions.VeryClean: UldLightEmittingObject.MaintenanceFactors.CleanFactors = resultArray; break;
                case EnvironmentConditions.Normal: UldLightEmittingObject.MaintenanceFactors.NormalFactors = resultArray; break;
                case EnvironmentConditions.Dirty: UldLightEmittingObject.MaintenanceFactors.DirtyFactors = resultArray; break;
                default: throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            if (nValues <= 0)
            {
                return;
            }

            fixed (double* ptr = &pValues)
            {
                for (int i = 0; i < nValues; i++)
                {
                    resultArray[i] = ptr[i];
                }
            }
        }

        /// <summary>
        /// Returns the stored array for one environment as a VARIANT, or null when IsFactoryValid
        /// rejects it; environments outside 0 to 3 throw.
        /// </summary>
        public object get_LuminaireMaintenanceFactors(int environmentCondition)
        {
            if (environmentCondition is < 0 or >= 4)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            var e = environmentCondition.ToEnum<EnvironmentConditions, int>();
            if (!UldLightEmittingObject.MaintenanceFactors.IsFactoryValid(e))
            {
                return null;
            }

            return e switch
            {
                EnvironmentConditions.VeryClean => UldLightEmittingObject.MaintenanceFactors.CleanFactors,
                EnvironmentConditions.Dirty => UldLightEmittingObject.MaintenanceFactors.DirtyFactors,
                EnvironmentConditions.Normal => UldLightEmittingObject.MaintenanceFactors.NormalFactors,
                EnvironmentConditions.NoPolluted => UldLightEmittingObject.MaintenanceFactors.VeryCleanFactors,
                _ => throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException())
            };
        }

        public void set_LuminaireMaintenanceFactors(int environmentCondition, ref object pValues)
        {
            set_LuminaireMaintenanceFactors(environmentCondition, pValues);
        }

        /// <summary>
        /// Null, non-double[] and empty input all return without a change, so this method cannot
        /// clear a set of factors; put_LuminaireMaintenanceFactors with a count of 0 stores an
        /// empty array instead.
        /// </summary>
        public void set_LuminaireMaintenanceFactors(int environmentCondition, object pValues)
        {
            if (environmentCondition is < 0 or >= 4)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            // Want empty array if no input
            var arr = pValues as double[] ?? Array.Empty<double>();
            if (arr.Length == 0)
            {
                return;
            }

            switch (environmentCondition.ToEnum<EnvironmentConditions, int>())
            {
                case EnvironmentConditions.VeryClean: UldLightEmittingObject.MaintenanceFactors.CleanFactors = arr; break;
                case EnvironmentConditions.Dirty: UldLightEmittingObject.MaintenanceFactors.DirtyFactors = arr; break;
                case EnvironmentConditions.Normal: UldLightEmittingObject.MaintenanceFactors.NormalFactors = arr; break;
                case EnvironmentConditions.NoPolluted: UldLightEmittingObject.MaintenanceFactors.VeryCleanFactors = arr; break;
                default: throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }
        }

        /// <summary>
        /// Reports the length of the VeryCleanFactors array only; the other three environments may
        /// hold different counts.
        /// </summary>
        public int NrLuminaireMaintenanceFactors => UldLightEmittingObject.MaintenanceFactors.VeryCleanFactors.Length;

        /// <summary>
        /// An interval of 0 returns 1.0 without reading any array, and negative intervals throw;
        /// any other interval is interpolated linearly using the chosen environment's factors.
        /// </summary>
        public double get_LuminaireMaintenanceFactor(int environmentCondition, double maintenanceInterval)
        {
            if (environmentCondition is < 0 or >= 4)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            if (maintenanceInterval < 0)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            if (maintenanceInterval.IsZero())
            {
                return 1.0;
            }

            double[] factors;
            switch (environmentCondition.ToEnum<EnvironmentConditions, int>())
            {
                case EnvironmentConditions.VeryClean: factors = UldLightEmittingObject.MaintenanceFactors.CleanFactors; break;
                case EnvironmentConditions.Dirty: factors = UldLightEmittingObject.MaintenanceFactors.DirtyFactors; break;
                case EnvironmentConditions.Normal: factors = UldLightEmittingObject.MaintenanceFactors.NormalFactors; break;
                case EnvironmentConditions.NoPolluted: factors = UldLightEmittingObject.MaintenanceFactors.VeryCleanFactors; break;
                default: throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            // The factors are passed as values and Intervals as their positions, paired by index.
            return Maths.InterpolateLinear(factors, UldLightEmittingObject.MaintenanceFactors.Intervals,
                maintenanceInterval);
        }

#pragma warning disable IDE1006 // Benennungsstile
        /// <summary>
        /// Index property over get_LuminaireMaintenanceFactor, keyed by environment and interval.
        /// </summary>
        public IReadOnlyIndexProperty<int, double, double> LuminaireMaintenanceFactor { get; private set; }
#pragma warning restore IDE1006 // Benennungsstile

        public int MaintenanceLuminaireType
        {
            get => (int)UldLightEmittingObject.MaintenanceType;
            set => UldLightEmittingObject.MaintenanceType = value.ToEnum<MaintenanceLuminaireType, int>();
        }

        public double ParasiticPower
        {
            get => UldLightEmittingObject.ParasiticPower;
            set => UldLightEmittingObject.ParasiticPower = value;
        }

        /// <summary>
        /// Marshals each lamp selection record into a native LampSelectionData struct, laid out
        /// back to back in one AllocHGlobal block; an empty list yields count 0 and a null pointer.
        /// The block is not freed here.
        /// </summary>
        public void get_LampSelectionData(out int pnValues, nint ppValues)
        {
            if (ppValues == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            if (UldLightEmittingObject.LampSelectionDatas.Count == 0)
            {
                pnValues = 0;
                Marshal.WriteIntPtr(ppValues, IntPtr.Zero);
                return;
            }

            pnValues = UldLightEmittingObject.LampSelectionDatas.Count;
            // One block sized for all records: three records take three times
            // SizeOf<LampSelectionData>() bytes, with record i at offset i times that size.
            var allocated = Marshal.AllocHGlobal(Marshal.SizeOf<LampSelectionData>() * pnValues);

            for (int i = 0; i < UldLightEmittingObject.LampSelectionDatas.Count; i++)
            {
                var uldObj = UldLightEmittingObject.LampSelectionDatas[i];
                // Field names differ between the two types: Socket becomes SocketType, ControlGear
                // becomes BallastType, and the designation integer is converted to
                // LampDesignationType.
                var convertedData = new LampSelectionData
                {
                    ParamsVersion = uldObj.ParamsVersion,
                    Manufacturer = uldObj.Manufacturer,
                    Power = uldObj.Power,
                    Voltage = uldObj.Voltage,
                    DesignationType = uldObj.DesignationType.ToEnum<LampDesignationType, int>(),
                    LampType = uldObj.LampType,
                    SocketType = uldObj.Socket,
                    BallastType = uldObj.ControlGear
                };

                // fDeleteOld is false because the target memory is freshly allocated and holds no
                // earlier structure to release.
                Marshal.StructureToPtr(convertedData, IntPtr.Add(allocated, i * Marshal.SizeOf<LampSelectionData>()), false);
            }

            Marshal.WriteIntPtr(ppValues, allocated);
        }

        /// <summary>
        /// pValues is the first struct of a native array of nValues records. Existing records are
        /// cleared before the count is checked, so zero or negative nValues leaves the list empty.
        /// </summary>
        public void put_LampSelectionData(int nValues, ref LampSelectionData pValues)
        {
            UldLightEmittingObject.LampSelectionDatas.Clear();
            if (nValues <= 0)
            {
                return;
            }

            for (int i = 0; i < nValues; i++)
            {
                // Each pass of this loop reads the record at offset i from pValues and replaces
                // nothing it added earlier. The list was cleared above, so records accumulate on
                // top of an empty list.
                var x = Unsafe.Add(ref pValues, i);
                // Maps the fields back the other way from get_LampSelectionData: SocketType to
                // Socket, BallastType to ControlGear, and the designation enum to its integer
                // value.
                UldLightEmittingObject.LampSelectionDatas.Add(
                    new UnifiedLuminaireDataTools.Impl.LightEmittingObj.LampSelectionData
                    {
                        ParamsVersion = x.ParamsVersion,
                        DesignationType = ((int) x.DesignationType),
                        Manufacturer = x.Manufacturer,
                        Power = x.Power,
                        Socket = x.SocketType,
                        Voltage = x.Voltage,
                        LampType = x.LampType,
                        ControlGear = x.BallastType
                    });
            }
        }

        /// <summary>
        /// Flattened VARIANT form with eight slots per record, in the order ParamsVersion,
        /// LampType, DesignationType, Manufacturer, Socket, ControlGear, Power, Voltage; no records
        /// give null rather than an empty array.
        /// </summary>
        public object get_LampSelectionData()
        {
            if (UldLightEmittingObject.LampSelectionDatas.Count == 0)
            {
                return null;
            }

            // Two records, for example, produce 16 elements, with the second record at indices 8
            // to 15.
            var result = new object[8 * UldLightEmittingObject.LampSelectionDatas.Count];
            for (int i = 0, j = 0; i < UldLightEmittingObject.LampSelectionDatas.Count; i++, j += 8)
            {
                result[j] = UldLightEmittingObject.LampSelectionDatas[i].ParamsVersion;
                result[j + 1] = UldLightEmittingObject.LampSelectionDatas[i].LampType;
                result[j + 2] = UldLightEmittingObject.LampSelectionDatas[i].DesignationType;
                result[j + 3] = UldLightEmittingObject.LampSelectionDatas[i].Manufacturer;
                result[j + 4] = UldLightEmittingObject.LampSelectionDatas[i].Socket;
                result[j + 5] = UldLightEmittingObject.LampSelectionDatas[i].ControlGear;
                result[j + 6] = UldLightEmittingObject.LampSelectionDatas[i].Power;
                result[j + 7] = UldLightEmittingObject.LampSelectionDatas[i].Voltage;
            }

            return result;
        }

        public void set_LampSelectionData(ref object value)
        {
            set_LampSelectionData(value);
        }

        /// <summary>
        /// Reads the layout written by get_LampSelectionData, eight slots per record, and replaces
        /// every existing record; null or non-object[] input leaves the list empty.
        /// </summary>
        public unsafe void set_LampSelectionData(object value)
        {
            // Want empty array if no input
            var arr = value as object[] ?? Array.Empty<object>(); 
            // Clearing happens before any element is read, so a failing conversion below leaves
            // only the records added before it.
            UldLightEmittingObject.LampSelectionDatas.Clear();

            // A length that is not a multiple of eight throws IndexOutOfRangeException on the
            // incomplete last group, after the complete groups were added. Slots 0 and 2 must hold
            // boxed ints and slots 6 and 7 boxed doubles, or unboxing throws; a null text slot
            // throws at ToString.
            for (int i = 0; i < arr.Length; i += 8)
            {
                UldLightEmittingObject.LampSelectionDatas.Add(new UnifiedLuminaireDataTools.Impl.LightEmittingObj.LampSelectionData
                {
                    ParamsVersion = (int)arr[i],
                    LampType = arr[i + 1].ToString() ?? string.Empty,
                    DesignationType = (int)arr[i + 2],
                    Manufacturer = arr[i + 3].ToString() ?? string.Empty,
                    Socket = arr[i + 4].ToString() ?? string.Empty,
                    ControlGear = arr[i + 5].ToString() ?? string.Empty,
                    Power = (double)arr[i + 6],
                    Voltage = (double)arr[i + 7]
                });
            }
        }

        public int NrLampSelectionData => UldLightEmittingObject.LampSelectionDatas.Count;

        /// <summary>
        /// Same non-zero-is-true convention as IsEmergency.
        /// </summary>
        public int LampCanOverridePhotometry
        {
            get => UldLightEmittingObject.LampCanOverridePhotometry ? 1 : 0;
            set => UldLightEmittingObject.LampCanOverridePhotometry = value != 0;
        }

        public int LampUpdateFlags
        {
            get => (int)UldLightEmittingObject.LampUpdate;
            set => UldLightEmittingObject.LampUpdate = value.ToEnum<LampUpdate, int>();
        }

        public double StandbyPower
        {
            get => UldLightEmittingObject.StandbyPower;
            set => UldLightEmittingObject.StandbyPower = value;
        }

        public double ChargingPower
        {
            get => UldLightEmittingObject.ChargingPower;
            set => UldLightEmittingObject.ChargingPower = value;
        }

        public int ID
        {
            get => UldLightEmittingObject.Id;
            set => UldLightEmittingObject.Id = value;
        }

        /// <summary>
        /// Caches the parent product's filter controller on first use. Reading DataItem throws when
        /// _parent is null, and the cast to IProduct6 throws InvalidCastException for products that
        /// do not implement it.
        /// </summary>
        private IFilterController FilterController
        {
            get
            {
                return DataItem.Product == null
                    ? throw new WrappedCOMException(
                        "There is no FilterController", new NullReferenceException())
                    : _filterController ?? (_filterController = ((IProduct6)DataItem.Product).FilterController);
            }
        }

        /// <summary>
        /// Checks the data-model chain of parent, product and filter controller for null, then asks
        /// the wrapper-level controller, which is reached through _parent; both parent links
        /// therefore need to be set.
        /// </summary>
        public int NrAvailableFilter
        {
            get
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                var uldProduct = UldLightEmittingObject.Parent.Product;
                
                if (uldProduct is null)
                {
                    throw new WrappedCOMException("Parent Product is NULL", new NullReferenceException());
                }

                if (uldProduct.FilterController is null)
                {
                    throw new WrappedCOMException("FilterController is NULL", new NullReferenceException());
                }

                return FilterController.get_NrFilterForLightEmittingObj(this);
            }
        }

        /// <summary>
        /// Same null checks as NrAvailableFilter; the index itself is left to the filter controller
        /// to validate.
        /// </summary>
        public FilterObj get_AvailableFilter(int index)
        {
            if (UldLightEmittingObject.Parent is null)
            {
                throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
            }

            var uldProduct = UldLightEmittingObject.Parent.Product;
                
            if (uldProduct is null)
            {
                throw new WrappedCOMException("Parent Product is NULL", new NullReferenceException());
            }

            if (uldProduct.FilterController is null)
            {
                throw new WrappedCOMException("FilterController is NULL", new NullReferenceException());
            }
            
            return FilterController.get_FilterForLightEmittingObj(this, index);
        }

        #region ILightEmittingObj8

        /// <summary>
        /// Only interface versions 7 and 8 expose available filters.
        /// </summary>
        object ILightEmittingObjDisp8.get_AvailableFilter(int index)
        {
            return get_AvailableFilter(index);
        }

        #endregion

        #region ILightEmittingObj7

        object ILightEmittingObjDisp7.get_AvailableFilter(int index)
        {
            return get_AvailableFilter(index);
        }

        #endregion

        /// <summary>
        /// Index property over get_AvailableFilter; the version 7 and 8 dispatch properties return
        /// it unchanged.
        /// </summary>
        public IReadOnlyIndexProperty<int, FilterObj> AvailableFilter { get; private set; }

        #region ILightEmittingObj8

        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp8.AvailableFilter => AvailableFilter;

        #endregion

        #region ILightEmittingObj7

        IReadOnlyIndexProperty<int, object> ILightEmittingObjDisp7.AvailableFilter => AvailableFilter;

        #endregion

        public int IsAbsolutePhotometry
        {
            get => UldLightEmittingObject.IsAbsolutePhotometry ? 1 : 0;
            set => UldLightEmittingObject.IsAbsolutePhotometry = value != 0;
        }


        /// <summary>
        /// The value lives on the parent data item, so every light emitting object under the same
        /// parent reads and writes the same manufacturer.
        /// </summary>
        public override string Manufacturer // Forward to parent DataItem
        {
            get
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.Parent.Manufacturer;
            }
            set
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                var mText = value.RemoveInvalidUldChars();
                // Case-sensitive search under the invariant culture for a fixed seven-character
                // marker; only its first occurrence is replaced.
                var index = mText.IndexOf("SIEMENS", StringComparison.InvariantCulture);
                if (index != -1)
                {
                    // Keeps the text before the marker, inserts the replacement and appends
                    // everything after the seven marker characters. Example: a marker at index 4
                    // of a 15-character text keeps characters 0 to 3 and appends characters 11 to
                    // 14.
                    mText =
                        mText.Substring(0, index) +
                        "SITECO" + mText.Substring(index + 7, mText.Length - (index + 7));
                }
                
                UldLightEmittingObject.Parent.Manufacturer = mText;
            }
        }

        /// <summary>
        /// Checks the data-model parent but reads through DataItem, which needs _parent; the
        /// DataItem setter sets both together.
        /// </summary>
        public override LDTType Type
        {
            get
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                return ((IEulumdat)DataItem).Type;
            }
            set
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                ((IEulumdat)DataItem).Type = value;
            }
        }

        public override LDTSymmetry Symmetry
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                // Converts between the two symmetry enums through their integer values, so both
                // must use the same numbering.
                return ((int) UldLightEmittingObject.PhotometricObject.Symmetry).ToEnum<LDTSymmetry, int>();
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                UldLightEmittingObject.PhotometricObject.Symmetry =
                    ((int)value).ToEnum<LdtSymmetry, int>();
            }
        }

        /// <summary>
        /// The count is the length of the C-angle array; put_CPlanes replaces that array.
        /// </summary>
        public override int NrCPlanes
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.CAngles.Length;
            }
            set
            {
                if (value == 0)
                {
                    throw new WrappedCOMException(
                        "Value cannot be = 0 (and cannot be set)",
                        new ArgumentOutOfRangeException(nameof(value)));
                }
            }
        }

        /// <summary>
        /// Increments are stored as given, with no check against the actual angle arrays.
        /// </summary>
        public override double DeltaC
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.CIncrement;
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                UldLightEmittingObject.PhotometricObject.CIncrement = value;
            }
        }

        public override int NrGAngles
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.GAngles.Length;
            }
            set
            {
                if (value == 0)
                {
                    throw new WrappedCOMException(
                        "Value cannot be = 0 (and cannot be set)",
                        new ArgumentOutOfRangeException(nameof(value)));
                }
            }
        }

        public override double DeltaG
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.GIncrement;
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                UldLightEmittingObject.PhotometricObject.GIncrement = value;
            }
        }

        public override string MeasureProtocol
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.MeasureProtocol;
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                UldLightEmittingObject.PhotometricObject.MeasureProtocol = value.RemoveInvalidUldChars();
            }
        }

        /// <summary>
        /// The getter returns this object's own name; the setter writes the same cleaned text to
        /// both this object and its photometric object, and throws before writing either when there
        /// is no photometric object.
        /// </summary>
        public override string LumName
        {
            get => UldLightEmittingObject.Name;
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                UldLightEmittingObject.PhotometricObject.Name = 
                    UldLightEmittingObject.Name = value.RemoveInvalidUldChars();
            }
        }

        /// <summary>
        /// Forwarded to the parent's IEulumdat view, like Type, Length, Width and Height.
        /// </summary>
        public override string LumNr
        {
            get
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                return ((IEulumdat)DataItem).LumNr;
            }
            set
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                ((IEulumdat)DataItem).LumNr = value;
            }
        }

        public override string Filename
        {
            get => throw new WrappedCOMException("Not implemented", new NotImplementedException());
            set => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public override string DateOperator
        {
            get => throw new WrappedCOMException("Not implemented", new NotImplementedException());
            set => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// Overall dimensions belong to the parent's IEulumdat view; this object's own extent is
        /// LumLength and LumWidth below.
        /// </summary>
        public override double Length // Get from parent
        {
            get
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                return ((IEulumdat)DataItem).Length;
            }
            set
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                ((IEulumdat)DataItem).Length = value;
            }
        }

        public override double Width // Get from parent
        {
            get
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                return ((IEulumdat)DataItem).Width;
            }
            set
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                ((IEulumdat)DataItem).Width = value;
            }
        }

        public override double Height // Get from parent
        {
            get
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                return ((IEulumdat)DataItem).Height;
            }
            set
            {
                if (UldLightEmittingObject.Parent is null)
                {
                    throw new WrappedCOMException("Parent DataItem is NULL", new NullReferenceException());
                }

                ((IEulumdat)DataItem).Height = value;
            }
        }

        /// <summary>
        /// Reports Size.Y multiplied by 1000, so 0.6 stored reads as 600, and divides on write.
        /// These setters write Size directly, so SetSize's range and shape checks do not apply.
        /// </summary>
        public override double LumLength
        {
            get => UldLightEmittingObject.Size.Y * 1000.0;
            set => UldLightEmittingObject.Size.Y = value / 1000.0;
        }

        /// <summary>
        /// A point-shaped object reports width 0 whatever Size.X holds, while the setter still
        /// stores the scaled value.
        /// </summary>
        public override double LumWidth
        {
            get
            {
                if (UldLightEmittingObject.Shape2D == LightEmittingPartShape.Point)
                {
                    return 0;
                }

                return UldLightEmittingObject.Size.X * 1000.0;
            }
            set => UldLightEmittingObject.Size.X = value / 1000.0;
        }

        /// <summary>
        /// Same factor of 1000 as LumLength; dividing by the integer literal 1000 still yields a
        /// double because value is a double.
        /// </summary>
        public override double LumHeightC0
        {
            get => UldLightEmittingObject.HeightC0 * 1000.0;
            set => UldLightEmittingObject.HeightC0 = value / 1000;
        }

        public override double LumHeightC90
        {
            get => UldLightEmittingObject.HeightC90 * 1000.0;
            set => UldLightEmittingObject.HeightC90 = value / 1000;
        }

        public override double LumHeightC180
        {
            get => UldLightEmittingObject.HeightC180 * 1000.0;
            set => UldLightEmittingObject.HeightC180 = value / 1000;
        }

        public override double LumHeightC270
        {
            get => UldLightEmittingObject.HeightC270 * 1000.0;
            set => UldLightEmittingObject.HeightC270 = value / 1000;
        }

        /// <summary>
        /// The below and above shares are kept complementary to 100: setting 70 stores 70 below and
        /// 30 above. Only negatives are rejected, so 120 stores -20 above.
        /// </summary>
        public override double EtaBelow
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.EtaBelow;
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                if (value < 0)
                {
                    throw new WrappedCOMException(
                        "EtaBelow must be >= 0", new ArgumentOutOfRangeException());
                }

                UldLightEmittingObject.PhotometricObject.EtaBelow = value;
                UldLightEmittingObject.PhotometricObject.EtaAbove = 100 - value;
            }
        }

        /// <summary>
        /// Reads and writes the upward share EtaAbove and sets EtaBelow to 100 minus the value;
        /// setting 30 makes EtaBelow 70.
        /// </summary>
        public override double Eta
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.EtaAbove;
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                if (value < 0)
                {
                    throw new WrappedCOMException(
                        "EtaAbove must be >= 0", new ArgumentOutOfRangeException());
                }

                UldLightEmittingObject.PhotometricObject.EtaAbove = value;
                UldLightEmittingObject.PhotometricObject.EtaBelow = 100 - value;
            }
        }

        /// <summary>
        /// The getter only checks that a photometric object exists and then reports a constant 1.0.
        /// </summary>
        public override double OBFactor
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return 1.0;
            }
            set => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public override double MeasureTilt
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.MeasureTilt;
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                UldLightEmittingObject.PhotometricObject.MeasureTilt = value;
            }
        }

        /// <summary>
        /// Reading counts the lamp records; writing replaces every record with that many new, empty
        /// ones.
        /// </summary>
        public override int NrStdEquipments
        {
            get => UldLightEmittingObject.LampDatas.Count;
            set
            {
                // Zero is rejected, but a negative count passes and leaves the list empty after
                // the clear.
                if (value == 0)
                {
                    throw new WrappedCOMException(
                        "Value cannot be = 0", new ArgumentOutOfRangeException(nameof(value)));
                }

                // Clears the data-model list directly; the Reload call below brings the cache back
                // in line with that list.
                UldLightEmittingObject.LampDatas.Clear();
                for (int i = 0; i < value; i++)
                {
                    var newImpl = new UldLampData();
                    // Uses the _photometricObj field as it is at this moment, which is null if
                    // PhotometricObj was set to null.
                    var newData = new LampData(newImpl, this, _photometricObj, null /* Might be null due to temporal referenciation */,
                        null /* Might be null due to temporal referenciation */);

                    _lampDataCache.AddToList(newImpl, newData);
                }

                // Reload for correct references
                _lampDataCache.Reload(UldLightEmittingObject.LampDatas);
            }
        }

        /// <summary>
        /// The lamp-property accessors share one pattern: the index is checked against the cache
        /// count, then the data-model record at that index is read or written.
        /// </summary>
        public override int get_NrLamps(int index)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            return UldLightEmittingObject.LampDatas[index].NoLamps;
        }

        public override void set_NrLamps(int index, int pVal)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            UldLightEmittingObject.LampDatas[index].NoLamps = pVal;
        }

        public sealed override IIndexProperty<int, int> NrLamps { get; protected set; }

        public override string get_LampType(int index)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            // Lamp type and colour live in the first text entry of the lamp record, so that record
            // needs at least one text entry.
            return UldLightEmittingObject.LampDatas[index].Texts[0].Name;
        }

        /// <summary>
        /// Null is rejected before the index check, and the stored text is cleaned by
        /// RemoveInvalidUldChars.
        /// </summary>
        public override void set_LampType(int index, string pVal)
        {
            if (pVal is null)
            {
                throw new WrappedCOMException(
                    "pVal may not be NULL", new ArgumentNullException());
            }

            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            UldLightEmittingObject.LampDatas[index].Texts[0].Name = pVal.RemoveInvalidUldChars();
        }

        public sealed override IIndexProperty<int, string> LampType { get; protected set; }

        public override double get_TotalFlux(int index)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            // Flux is read through the cached LampData wrapper, while the other lamp getters read
            // the raw record.
            return _lampDataCache.GetAt(index).TotalFlux;
        }

        public override void set_TotalFlux(int index, double pVal)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            UldLightEmittingObject.LampDatas[index].TotalFlux = pVal;
        }

        public sealed override IIndexProperty<int, double> TotalFlux { get; protected set; }

        public override string get_LampColor(int index)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            return UldLightEmittingObject.LampDatas[index].Texts[0].Color;
        }

        public override void set_LampColor(int index, string pVal)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            UldLightEmittingObject.LampDatas[index].Texts[0].Color = pVal.RemoveInvalidUldChars();
        }

        public sealed override IIndexProperty<int, string> LampColor { get; protected set; }

        public override int get_ColorIndex(int index)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            return UldLightEmittingObject.LampDatas[index].ColorIndex;
        }

        public override void set_ColorIndex(int index, int pVal)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            UldLightEmittingObject.LampDatas[index].ColorIndex = pVal;
        }

        public sealed override IIndexProperty<int, int> ColorIndex { get; protected set; }

        public override double get_TotalLoad(int index)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            return UldLightEmittingObject.LampDatas[index].TotalLoad;
        }

        public override void set_TotalLoad(int index, double pVal)
        {
            if (index < 0 || index >= _lampDataCache.GetCount())
            {
                throw new WrappedCOMException(
                    "The given index is out of range", new IndexOutOfRangeException());
            }

            UldLightEmittingObject.LampDatas[index].TotalLoad = pVal;
        }

        public sealed override IIndexProperty<int, double> TotalLoad { get; protected set; }

        /// <summary>
        /// Returns a new array built by ToArray, so changing it does not affect the stored direct
        /// ratios.
        /// </summary>
        public override void get_Drr(out double[] pVal)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            pVal = UldLightEmittingObject.PhotometricObject.DirectRatios.ToArray();
        }

        /// <summary>
        /// Needs at least ten values, each within 0 to 1 inclusive; only the first ten are stored
        /// and any further ones are ignored. Fewer than ten, or null, throw before anything is
        /// written.
        /// </summary>
        public override void put_Drr(double[] newVal)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            for (int i = 0; i < 10; i++)
            {
                if (newVal[i] < 0 || newVal[i] > 1)
                {
                    throw new WrappedCOMException(
                        "All values must be within 0 - 1 (exclusive)", new ArgumentOutOfRangeException());
                }
            }

            UldLightEmittingObject.PhotometricObject.DirectRatios = newVal.Take(10).ToArray();
        }

        /// <summary>
        /// A fresh AllocHGlobal block whose address is written into ppPlanes, owned by the caller
        /// afterwards. An empty angle array throws here, unlike the maintenance getters, which
        /// report count 0.
        /// </summary>
        public override void get_CPlanes(out int pnPlanes, nint ppPlanes)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            if (ppPlanes == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            if (UldLightEmittingObject.PhotometricObject.CAngles.Length == 0)
            {
                throw new WrappedCOMException("CAngles are empty");
            }

            pnPlanes = UldLightEmittingObject.PhotometricObject.CAngles.Length;
            var pArr = Marshal.AllocHGlobal(Marshal.SizeOf<double>() * pnPlanes);
            Marshal.Copy(UldLightEmittingObject.PhotometricObject.CAngles, 0, pArr, pnPlanes);
            Marshal.WriteIntPtr(ppPlanes, pArr);
        }

        /// <summary>
        /// nPlanes must not be 0, and a negative count throws when the array is allocated. The new
        /// C-angle array replaces the old one before the native values are copied in.
        /// </summary>
        public override unsafe void put_CPlanes(int nPlanes, ref double pPlanes)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            if (nPlanes == 0)
            {
                throw new WrappedCOMException("nPlanes cannot be = 0", new ArgumentOutOfRangeException());
            }

            UldLightEmittingObject.PhotometricObject.CAngles = new double[nPlanes];

            fixed (double* ptr = &pPlanes)
            {
                for (int i = 0; i < nPlanes; i++)
                {
                    UldLightEmittingObject.PhotometricObject.CAngles[i] = ptr[i];
                }
            }
        }

        /// <summary>
        /// Mirrors get_CPlanes for the gamma angles.
        /// </summary>
        public override void get_GAngles(out int pnAngles, nint ppAngles)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            if (ppAngles == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            if (UldLightEmittingObject.PhotometricObject.GAngles.Length == 0)
            {
                throw new WrappedCOMException("GAngles are empty");
            }

            pnAngles = UldLightEmittingObject.PhotometricObject.GAngles.Length;
            var pArr = Marshal.AllocHGlobal(Marshal.SizeOf<double>() * pnAngles);
            Marshal.Copy(UldLightEmittingObject.PhotometricObject.GAngles, 0, pArr, pnAngles);
            Marshal.WriteIntPtr(ppAngles, pArr);
        }

        /// <summary>
        /// Mirrors put_CPlanes for the gamma angles; the intensity table is not resized here.
        /// </summary>
        public override unsafe void put_GAngles(int nAngles, ref double pAngles)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            if (nAngles == 0)
            {
                throw new WrappedCOMException("nAngles cannot be = 0", new ArgumentOutOfRangeException());
            }

            UldLightEmittingObject.PhotometricObject.GAngles = new double[nAngles];

            fixed (double* ptr = &pAngles)
            {
                for (int i = 0; i < nAngles; i++)
                {
                    UldLightEmittingObject.PhotometricObject.GAngles[i] = ptr[i];
                }
            }
        }

        /// <summary>
        /// Returns the intensity table as one block of C-plane count times gamma count doubles; 24
        /// planes and 37 angles, for example, copy 888 values. Marshal.Copy throws if
        /// IntensityValues is shorter than that.
        /// </summary>
        public override void get_IValues(out int pnCPlanes, out int pnGAngles, nint ppValues)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            if (ppValues == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            if (UldLightEmittingObject.PhotometricObject.IntensityValues.Length == 0
                || UldLightEmittingObject.PhotometricObject.GAngles.Length == 0
                || UldLightEmittingObject.PhotometricObject.CAngles.Length == 0)
            {
                throw new WrappedCOMException(
                    "GAngles, CAngles and IntensityValues may not be empty for this operation");
            }

            pnCPlanes = UldLightEmittingObject.PhotometricObject.CAngles.Length;
            pnGAngles = UldLightEmittingObject.PhotometricObject.GAngles.Length;

            var length = pnCPlanes * pnGAngles;
            var pArr = Marshal.AllocHGlobal(Marshal.SizeOf<double>() * length);
            Marshal.Copy(UldLightEmittingObject.PhotometricObject.IntensityValues, 0, pArr, length);
            Marshal.WriteIntPtr(ppValues, pArr);
        }

        /// <summary>
        /// Overwrites the existing intensity array in place without resizing it; a count beyond its
        /// length throws IndexOutOfRangeException after earlier elements were written, and a
        /// negative count copies nothing.
        /// </summary>
        public override unsafe void put_IValues(int nValues, ref double pValues)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            if (nValues == 0)
            {
                throw new WrappedCOMException("nValues cannot be = 0", new ArgumentOutOfRangeException());
            }

            fixed (double* ptr = &pValues)
            {
                for (int i = 0; i < nValues; i++)
                {
                    UldLightEmittingObject.PhotometricObject.IntensityValues[i] = ptr[i];
                }
            }

            // Called after the copy loop finishes, so it sees the complete new table.
            UldLightEmittingObject.PhotometricObject.CalculateIntensitiesDependentParameters();
        }

        /// <summary>
        /// The integer value of the LDT interpolation enum is mapped by number onto the
        /// calculator's InterpolationType.
        /// </summary>
        public override double get_I(double dC, double dG, LDTInterpolation Interpolation)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            return _photometryCalculator.GetIntensityRadianLegacy(
                UldLightEmittingObject.PhotometricObject, dC, dG,
                ((int)Interpolation).ToEnum<InterpolationType, int>());
        }

        /// <summary>
        /// Same contract as get_CPlanes, applied to the half-value angles.
        /// </summary>
        public override void get_HalfValueAngles(out int pnAngles, nint ppAngles)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            if (ppAngles == IntPtr.Zero)
            {
                throw new WrappedCOMException("Argument is NULL", new ArgumentNullException());
            }

            if (UldLightEmittingObject.PhotometricObject.HalfValueAngles.Length == 0)
            {
                throw new WrappedCOMException("HalfValueAngles are empty");
            }

            pnAngles = UldLightEmittingObject.PhotometricObject.HalfValueAngles.Length;
            var pArr = Marshal.AllocHGlobal(Marshal.SizeOf<double>() * pnAngles);
            Marshal.Copy(UldLightEmittingObject.PhotometricObject.HalfValueAngles, 0, pArr, pnAngles);
            Marshal.WriteIntPtr(ppAngles, pArr);
        }

        /// <summary>
        /// Same contract as put_CPlanes, replacing the half-value angle array.
        /// </summary>
        public override unsafe void put_HalfValueAngles(int nAngles, ref double pAngles)
        {
            if (UldLightEmittingObject.PhotometricObject is null)
            {
                throw new WrappedCOMException(
                    "PhotometricObject is NULL", new NullReferenceException());
            }

            if (nAngles == 0)
            {
                throw new WrappedCOMException("nAngles cannot be = 0", new ArgumentOutOfRangeException());
            }

            UldLightEmittingObject.PhotometricObject.HalfValueAngles = new double[nAngles];

            fixed (double* ptr = &pAngles)
            {
                for (int i = 0; i < nAngles; i++)
                {
                    UldLightEmittingObject.PhotometricObject.HalfValueAngles[i] = ptr[i];
                }
            }
        }

        /// <summary>
        /// IMax, CIMax and GIMax setters store values as given without checking them against the
        /// intensity table.
        /// </summary>
        public override double IMax
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.IMax;
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                UldLightEmittingObject.PhotometricObject.IMax = value;
            }
        }

        public override double CIMax
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.CIMax;
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                UldLightEmittingObject.PhotometricObject.CIMax = value;
            }
        }

        public override double GIMax
        {
            get
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                return UldLightEmittingObject.PhotometricObject.GIMax;
            }
            set
            {
                if (UldLightEmittingObject.PhotometricObject is null)
                {
                    throw new WrappedCOMException(
                        "PhotometricObject is NULL", new NullReferenceException());
                }

                UldLightEmittingObject.PhotometricObject.GIMax = value;
            }
        }
    }
}
