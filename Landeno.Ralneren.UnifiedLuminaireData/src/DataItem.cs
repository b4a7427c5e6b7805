/*
 * Exposes one underlying luminaire data item (UldDataItem, supplied by the base class) through
 * many versioned interfaces. It translates between interface-level forms (boxed object arrays,
 * tagVec3D structs, int flags, language-indexed strings) and the underlying model. Most members
 * read or write UldDataItem directly, checking ranges first and raising WrappedCOMException on bad
 * input. Light-emitting objects, emergency light-emitting objects and nested data items are
 * reached through three reference caches built in the constructor over the underlying lists.
 * Product and parent links are kept in step between the wrapper and the underlying item when set
 * through their properties. Nested items derive absolute positions and nesting identifiers by
 * walking the parent chain upward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landeno.Ralneren.M3DToolBox;
using M3DToolBoxLegacy.Impl;
using M3DToolBoxLegacy.Impl.Exceptions;
using Landeno.Ralneren.UnifiedLuminaireData.Extensions;
using System.Numerics;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.UserProperty;
using M3DToolBox.Impl;
using M3DToolBox.Impl.MathTypes;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// One instance implements every listed interface version. The explicit implementations below
    /// mostly forward to a shared private helper, so a change to a helper's validation reaches
    /// every interface version at once.
    /// </summary>
    public class DataItem : DataItemBase,
        IDataItemDisp8,
        IDataItemDisp7,
        IDataItemDisp6,
        IDataItemDisp5,
        IDataItemDisp4,
        IDataItemDisp3,
        IDataItemDisp2,
        IDataItemDisp,
        IEulumdat,
        IDataItem8,
        IDataItem7,
        IDataItem6,
        IDataItem5,
        IDataItem4,
        IDataItem3,
        IDataItem2,
        IDataItem,
        IEquatable<DataItem>
    {
        /// <summary>
        /// LoadFile uses this to parse a photometry file into the underlying item. It is not null
        /// after construction, because a null argument falls back to UldCreator.DefaultInstance.
        /// </summary>
        private readonly IUldCreator _uldCreator;
        /// <summary>
        /// LoadModelFromBytes passes the parsed 3D model to this. A null constructor argument falls
        /// back to UldObjectEnricher.DefaultInstance.
        /// </summary>
        private readonly IUldObjectEnricher _uldObjectEnricher;

        /// <summary>
        /// Maps entries of UldDataItem.LightEmittingObjs to their wrappers. Indices given to the
        /// normal light-emitting get and remove methods are positions in this cache.
        /// </summary>
        private readonly IReferenceCache<IUldLightEmittingObject, LightEmittingObj> _lightEmittingObjectCache;
        /// <summary>
        /// Same role for nested child data items in UldDataItem.DataItems. NrDataItems,
        /// get_DataItem, AddDataItem and RemoveDataItem all go through it.
        /// </summary>
        private readonly IReferenceCache<IUldDataItem, DataItem> _dataItemCache;

        /// <summary>
        /// Separate cache over UldDataItem.EmergencyLightEmittingObjs, so emergency objects have
        /// their own zero-based index range, independent of the normal ones.
        /// </summary>
        private readonly IReferenceCache<IUldLightEmittingObject, LightEmittingObj> _emergencyLightEmittingObjectCache;
        /// <summary>
        /// Concrete product wrapper. It is null when none was given, or when the supplied IProduct
        /// is not a Product, because every assignment uses an 'as' cast.
        /// </summary>
        private Product _product;
        /// <summary>
        /// Indexed view over get_DataItem. The DataItem properties of the interface versions that
        /// expose nested items return it.
        /// </summary>
        private readonly IReadOnlyIndexProperty<int, IDataItem> _dataItem;
        /// <summary>
        /// Wrapper of the parent data item, null for items directly under a product.
        /// NestingIdentifier and GetAbsolutePositionM3D read it to walk up the hierarchy.
        /// </summary>
        private DataItem _dataItemParent;

        /// <summary>
        /// Two wrappers are equal when they wrap equal UldDataItem objects, so distinct wrapper
        /// instances around the same underlying item compare equal. The static object.Equals also
        /// treats two null underlying items as equal.
        /// </summary>
        public bool Equals(DataItem other)
        {

            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(UldDataItem, other.UldDataItem);
        }

        #region Overrides of Object

        /// <summary>
        /// Returns true at once on identity, then defers to the typed overload for any DataItem
        /// argument. Arguments of any other type are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || (obj is DataItem other && Equals(other));
        }

        /// <summary>
        /// Hashes the wrapped item so that it agrees with Equals. This requires UldDataItem to be
        /// non-null.
        /// </summary>
        public override int GetHashCode()
        {
            return UldDataItem.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Determines whether the specified DataItems are equal, that means they wrap the same underlying data item.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>
        /// <c>true</c> if both DataItems are equal or both of them are null references; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator ==(DataItem left, DataItem right)
        {
            // The identity test covers both the both-null case and the same-instance case. The two
            // null checks that follow keep left.Equals from being called on a null reference.
            if (ReferenceEquals(left, right)) return true;

            if (left is null) return false;

            if (right is null) return false;

            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether the specified DataItems are not equal.
        /// </summary>
        /// <param name="left">The left DataItem.</param>
        /// <param name="right">The right DataItem.</param>
        /// <returns>
        /// <c>true</c> if the specified DataItems are not equal; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// If both DataItems are null, they are considered equal and false is returned.
        /// </remarks>
        public static bool operator !=(DataItem left, DataItem right)
        {
            return !(left == right);
        }
        #region LuminaireDataTools

        /// <summary>
        /// Builds the language-indexed text properties, the indexed child views and the three
        /// caches. Null uldCreator or uldObjectEnricher fall back to their default instances.
        /// Product and parent are kept only if they are the concrete Product and DataItem types.
        /// </summary>
        internal DataItem(IUldDataItem uldDataItem, IProduct product, IDataItem parent, IUldCreator uldCreator, IUldObjectEnricher uldObjectEnricher)
            : base(uldDataItem)
        {
            _uldCreator = uldCreator ?? UldCreator.DefaultInstance;
            _uldObjectEnricher = uldObjectEnricher ?? UldObjectEnricher.DefaultInstance;
            // Each text property reads and writes one field of the per-language text container in
            // UldDataItem.Texts. Written values pass through RemoveInvalidUldChars, and the last
            // delegate supplies string.Empty as the default value.
            ArticleNo = new StringIndexProperty<IDataItemTextContainer, string>(
                UldDataItem.Texts,
                g => g.ArticleNo,
                (s, value) => s.ArticleNo = value.RemoveInvalidUldChars(),
                () => string.Empty
            );
            ArticleName = new StringIndexProperty<IDataItemTextContainer, string>(
                UldDataItem.Texts,
                g => g.ArticleName,
                (s, value) => s.ArticleName = value.RemoveInvalidUldChars(),
                () => string.Empty
            );

            Description = new StringIndexProperty<IDataItemTextContainer, string>(
                UldDataItem.Texts,
                g => g.Description,
                (s, value) => s.Description = value.RemoveInvalidUldChars(),
                () => string.Empty
            );
            OrderNo = new StringIndexProperty<IDataItemTextContainer, string>(
                UldDataItem.Texts,
                g => g.OrderNo,
                (s, value) => s.OrderNo = value.RemoveInvalidUldChars(),
                () => string.Empty
            );
            // AdvertisementText is stored in the container's TenderText field.
            AdvertisementText = new StringIndexProperty<IDataItemTextContainer, string>(
                UldDataItem.Texts,
                g => g.TenderText,
                (s, value) => s.TenderText = value.RemoveInvalidUldChars(),
                () => string.Empty
            );

            // These indexed views only forward to the getter methods, so reads through them get
            // the same range check and exceptions as direct calls.
            LightEmittingObj = new ReadOnlyObjectIndexProperty<int, ILightEmittingObj>(get_LightEmittingObj);
            EmergencyLightEmittingObj = new ReadOnlyObjectIndexProperty<int, ILightEmittingObj>(get_EmergencyLightEmittingObj);
            _dataItem = new ReadOnlyObjectIndexProperty<int, IDataItem>(get_DataItem);
            // 'as' casts: a parent or product from another implementation is stored as null here,
            // not rejected.
            _dataItemParent = parent as DataItem;
            _product = product as Product;

            // The factory lambdas read the _product field and capture this at the moment they are
            // invoked, not when the cache is built. A product assigned later is therefore what
            // newly created child wrappers receive.
            _dataItemCache = new ReferenceCache<IUldDataItem, DataItem>(dataItem => new DataItemClass(dataItem, _product, this, null, null), UldDataItem.DataItems);
            _lightEmittingObjectCache = new ReferenceCache<IUldLightEmittingObject, LightEmittingObj>(lightEmittingObject => new LightEmittingObjClass(lightEmittingObject, this, null, null, null), UldDataItem.LightEmittingObjs);
            // Emergency objects get the same wrapper type as normal ones; only the underlying
            // source list differs.
            _emergencyLightEmittingObjectCache = new ReferenceCache<IUldLightEmittingObject, LightEmittingObj>(ermgencyLightEmittingObject => new LightEmittingObjClass(ermgencyLightEmittingObject, this, null, null, null), UldDataItem.EmergencyLightEmittingObjs);
        }

        /// <summary>
        /// Passes null for every argument, so creator and enricher take their defaults and no
        /// product or parent is set.
        /// </summary>
        public DataItem() : this(null, null, null, null, null) { }

        /// <summary>
        /// Lets the base class obtain the concrete DataItem instance.
        /// </summary>
        protected override DataItem GetThis()
        {
            return this;
        }

        /// <summary>
        /// The pylon, floor and ceiling tests accept the same three shapes: vertical cylinder,
        /// sphere and cone.
        /// </summary>
        private bool IsPylonRound(ShapeCode3D shape)
        {
            return shape == ShapeCode3D.SC3_VERTICAL_CYLINDER ||
                   shape == ShapeCode3D.SC3_SPHERE || shape == ShapeCode3D.SC3_CONE;
        }

        private bool IsFloorRound(ShapeCode3D shape)
        {
            return shape == ShapeCode3D.SC3_VERTICAL_CYLINDER ||
                   shape == ShapeCode3D.SC3_SPHERE || shape == ShapeCode3D.SC3_CONE;
        }

        /// <summary>
        /// The wall test differs. Vertical cylinder and cone are not round here, but the X-axis
        /// horizontal cylinder and cone are; the sphere counts as round for every plane.
        /// </summary>
        private bool IsWallRound(ShapeCode3D shape)
        {
            return shape == ShapeCode3D.SC3_SPHERE ||
                   shape == ShapeCode3D.SC3_HORIZONTAL_CYLINDER_X || shape == ShapeCode3D.SC3_HORIZONTAL_CONE_X;
        }

        private bool IsCeilingRound(ShapeCode3D shape)
        {
            return shape == ShapeCode3D.SC3_VERTICAL_CYLINDER ||
                   shape == ShapeCode3D.SC3_SPHERE || shape == ShapeCode3D.SC3_CONE;
        }

        /// <summary>
        /// Reports the stored X size scaled by 1000, except that shapes counted as round for the
        /// product's reference plane report 0. Example: on a ceiling plane a sphere gives 0, while
        /// SC3_QUADER with Size.X 0.6 gives 600. The getter reads Product.ReferencePlane, so it
        /// needs a product.
        /// </summary>
        public override double Width
        {
            get
            {
                var referencePlane = (Plane3D) Product.ReferencePlane;
                // Pylon, wall and floor/workplane each have their own test. Every other plane
                // value, including unlisted ones, uses the ceiling test.
                var isRound = referencePlane switch
                {
                    Plane3D.PL3_PYLON => IsPylonRound((ShapeCode3D) this.Shape3D),
                    Plane3D.PL3_WALL => IsWallRound((ShapeCode3D) this.Shape3D),
                    Plane3D.PL3_FLOOR or Plane3D.PL3_WORKPLANE => IsFloorRound((ShapeCode3D) this.Shape3D),
                    _ => IsCeilingRound((ShapeCode3D) this.Shape3D),
                };
                if (isRound == false)
                {
                    return UldDataItem.Size.X * 1000;
                }
                else
                {
                    return 0;
                }
            }
            // The setter stores the value whatever the shape, so a width written for a round shape
            // still reads back as 0. Writing 600 stores 0.6.
            set => UldDataItem.Size.X = value / 1000;
        }

        /// <summary>
        /// Y size scaled by 1000 in both directions, with no shape rule: 0.25 reads back as 250.
        /// </summary>
        public override double Length
        {
            get => UldDataItem.Size.Y * 1000;
            set => UldDataItem.Size.Y = value / 1000;
        }

        /// <summary>
        /// Z size, scaled the same way as Length.
        /// </summary>
        public override double Height
        {
            get => UldDataItem.Size.Z * 1000;
            set => UldDataItem.Size.Z = value / 1000;
        }

        /// <summary>
        /// LumNr and LumName are the language-0 entries of ArticleNo and ArticleName. Setting null
        /// throws through set_ArticleNo.
        /// </summary>
        public override string LumNr
        {
            get => get_ArticleNo(0);
            set => set_ArticleNo(0, value);
        }

        public override string LumName
        {
            get => get_ArticleName(0);
            set => set_ArticleName(0, value);
        }

        /// <summary>
        /// Raw enum value of the shape. The cast does not check that the int names a defined
        /// Shape3dCodes member.
        /// </summary>
        public int Shape3D
        {
            get => (int)UldDataItem.Shape;
            set => UldDataItem.Shape = (Shape3dCodes)value;
        }

        /// <summary>
        /// Conversion goes through the ToEnum extension rather than the plain cast used by Shape3D.
        /// </summary>
        public int Type
        {
            get => (int)UldDataItem.Type;
            set => UldDataItem.Type = ((int)value).ToEnum<DataItemType, int>();
        }

        /// <summary>
        /// Object-array form used by the dispatch interfaces. The argument must be an object[]
        /// holding at least three boxed doubles. A non-array throws WrappedCOMException; boxed ints
        /// or a shorter array fail with the runtime's cast or index exceptions instead.
        /// </summary>
        private void SetPosition(object arg)
        {
            if (!(arg is object[] argArray))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            SetPosition((double)argArray[0], (double)argArray[1], (double)argArray[2]);
        }

        private void SetPosition(tagVec3D arg)
        {
            SetPosition(arg.m_X, arg.m_Y, arg.m_Z);
        }

        /// <summary>
        /// Each component must lie in [-500, 500] inclusive: 500 passes and 500.01 throws. All
        /// three are checked before any write, so a rejected call leaves Position unchanged.
        /// </summary>
        private void SetPosition(double x, double y, double z)
        {
            if (x > 500 || y > 500 || z > 500 || x < -500 || y < -500 || z < -500)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            UldDataItem.Position.X = x;
            UldDataItem.Position.Y = y;
            UldDataItem.Position.Z = z;
        }

        /// <summary>
        /// Builds a new tagVec3D from the current Position on every call.
        /// </summary>
        private tagVec3D GetPositionAsTagVec3D()
        {
            return new tagVec3D
            {
                m_X = UldDataItem.Position.X,
                m_Y = UldDataItem.Position.Y,
                m_Z = UldDataItem.Position.Z
            };
        }

        /// <summary>
        /// Returns a fresh object[] of three boxed doubles, the same layout SetPosition(object)
        /// accepts.
        /// </summary>
        private object GetPositionAsObj()
        {
            return new object[] { UldDataItem.Position.X, UldDataItem.Position.Y, UldDataItem.Position.Z };
        }

        private void SetRotation(object arg)
        {
            if (!(arg is object[] argArray))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            SetRotation((double)argArray[0], (double)argArray[1], (double)argArray[2]);
        }

        private void SetRotation(tagVec3D arg)
        {
            SetRotation(arg.m_X, arg.m_Y, arg.m_Z);
        }

        /// <summary>
        /// Rotation components must lie in [-360, 360]: 360 and -360 pass, 400 throws. Nothing is
        /// written if any component fails.
        /// </summary>
        private void SetRotation(double x, double y, double z)
        {
            if (x > 360 || y > 360 || z > 360 || x < -360 || y < -360 || z < -360)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            UldDataItem.Rotation.X = x;
            UldDataItem.Rotation.Y = y;
            UldDataItem.Rotation.Z = z;
        }

        private tagVec3D GetRotationAsTagVec3D()
        {
            return new tagVec3D
            {
                m_X = UldDataItem.Rotation.X,
                m_Y = UldDataItem.Rotation.Y,
                m_Z = UldDataItem.Rotation.Z
            };
        }

        private object GetRotationAsObj()
        {
            return new object[] { UldDataItem.Rotation.X, UldDataItem.Rotation.Y, UldDataItem.Rotation.Z };
        }

        private void SetSize(object arg)
        {
            if (!(arg is object[] argArray))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            SetSize((double)argArray[0], (double)argArray[1], (double)argArray[2]);
        }

        private void SetSize(tagVec3D arg)
        {
            SetSize(arg.m_X, arg.m_Y, arg.m_Z);
        }

        /// <summary>
        /// Each axis has an upper bound of 500 and no lower bound, but at most one axis may be
        /// below 0.001. Examples: (0, 0.5, 0.5) passes; (0.0005, 0, 1) throws because X and Y are
        /// both below 0.001; (-1, 1, 1) passes because only X is small.
        /// </summary>
        private void SetSize(double x, double y, double z)
        {
            if (x > 500 || y > 500 || z > 500)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            if ((x < 0.001 && y < 0.001) || (y < 0.001 && z < 0.001) || (z < 0.001 && x < 0.001))
            {
                throw new WrappedCOMException("At least two sizes have to be >= 0.001",
                    new ArgumentOutOfRangeException());
            }

            UldDataItem.Size.X = x;
            UldDataItem.Size.Y = y;
            UldDataItem.Size.Z = z;
        }

        private tagVec3D GetSizeAsTagVec3D()
        {
            return new tagVec3D
            {
                m_X = UldDataItem.Size.X,
                m_Y = UldDataItem.Size.Y,
                m_Z = UldDataItem.Size.Z
            };
        }

        private object GetSizeAsObj()
        {
            return new object[] { UldDataItem.Size.X, UldDataItem.Size.Y, UldDataItem.Size.Z };
        }

        /// <summary>
        /// Every dispatch interface version exposes Position, Rotation and Size as boxed object
        /// arrays. All versions forward to the same helpers, so they share one set of checks.
        /// </summary>
        object IDataItemDisp.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object IDataItemDisp.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object IDataItemDisp.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        object IDataItemDisp2.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object IDataItemDisp2.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object IDataItemDisp2.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        object IDataItemDisp3.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object IDataItemDisp3.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object IDataItemDisp3.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        object IDataItemDisp4.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object IDataItemDisp4.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object IDataItemDisp4.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        object IDataItemDisp5.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object IDataItemDisp5.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object IDataItemDisp5.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        object IDataItemDisp6.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object IDataItemDisp6.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object IDataItemDisp6.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        object IDataItemDisp7.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object IDataItemDisp7.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object IDataItemDisp7.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        object IDataItemDisp8.Position
        {
            get => GetPositionAsObj();
            set => SetPosition(value);
        }

        object IDataItemDisp8.Rotation
        {
            get => GetRotationAsObj();
            set => SetRotation(value);
        }

        object IDataItemDisp8.Size
        {
            get => GetSizeAsObj();
            set => SetSize(value);
        }

        /// <summary>
        /// Struct-based accessors for the non-dispatch interfaces. The ref and by-value setters
        /// behave the same, and both validate through the three-argument setters.
        /// </summary>
        public tagVec3D get_Position()
        {
            return GetPositionAsTagVec3D();
        }

        public void set_Position(ref tagVec3D newVal)
        {
            SetPosition(newVal);
        }

        public void set_Position(tagVec3D newVal)
        {
            SetPosition(newVal);
        }

        public tagVec3D get_Rotation()
        {
            return GetRotationAsTagVec3D();
        }

        public void set_Rotation(ref tagVec3D newVal)
        {
            SetRotation(newVal);
        }

        public void set_Rotation(tagVec3D newVal)
        {
            SetRotation(newVal);
        }

        public tagVec3D get_Size()
        {
            return GetSizeAsTagVec3D();
        }

        public void set_Size(ref tagVec3D newVal)
        {
            SetSize(newVal);
        }

        public void set_Size(tagVec3D newVal)
        {
            SetSize(newVal);
        }

        LDTType IEulumdat.Type
        {
            get
            {
                // The photometric type is derived from the shape. SC3_QUADER with equal X and Y
                // sizes (compared by IsEqualTo) is a non-rotationally-symmetric point, and with
                // different X and Y it is a line. Vertical cylinder, sphere and cone are
                // rotationally symmetric points; any other shape is a non-symmetric point.
                return (ShapeCode3D)Shape3D switch
                {
                    ShapeCode3D.SC3_QUADER => UldDataItem.Size.X.IsEqualTo(UldDataItem.Size.Y)
                        ? LDTType.LDTTYPE_POINT_NOROTSYM
                        : LDTType.LDTTYPE_LINE,
                    ShapeCode3D.SC3_VERTICAL_CYLINDER or ShapeCode3D.SC3_SPHERE or ShapeCode3D.SC3_CONE => LDTType
                        .LDTTYPE_POINT_ROTSYM,
                    _ => LDTType.LDTTYPE_POINT_NOROTSYM,
                };
            }
            set
            {
                // Setting picks a representative shape and leaves the sizes alone. LINE and
                // POINT_NOROTSYM both store SC3_QUADER, so the getter then decides between them
                // from the sizes: a 1 x 0.1 size reads back as LINE, 0.5 x 0.5 as POINT_NOROTSYM.
                // Any other value throws.
                switch (value)
                {
                    case LDTType.LDTTYPE_POINT_ROTSYM:
                        Shape3D = (int) ShapeCode3D.SC3_VERTICAL_CYLINDER;
                        break;
                    case LDTType.LDTTYPE_POINT_NOROTSYM:
                    case LDTType.LDTTYPE_LINE:
                        Shape3D = (int)ShapeCode3D.SC3_QUADER;
                        break;
                    default:
                        throw new WrappedCOMException("Invalid argument", new ArgumentException());
                }
            }
        }

        /// <summary>
        /// Packed integer colour, converted by the underlying colour's ToInt32 and Load.
        /// </summary>
        public int Color
        {
            get => UldDataItem.Color.ToInt32();
            set => UldDataItem.Color.Load(value);
        }

        public string get_ArticleNo(short langid)
        {
            return ArticleNo[langid];
        }

        /// <summary>
        /// Null is rejected before the index property is touched. Other values are stripped of
        /// invalid characters by the property's setter.
        /// </summary>
        public void set_ArticleNo(short langid, string pVal)
        {
            ArticleNo[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        }

        public IIndexProperty<short, string> ArticleNo { get; private set; }

        public string get_ArticleName(short langid)
        {
            return ArticleName[langid];
        }

        public void set_ArticleName(short langid, string pVal)
        {
            ArticleName[langid] =
                pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        }

        public IIndexProperty<short, string> ArticleName { get; private set; }

        public int ArticleID
        {
            get => UldDataItem.ArticleId;
            set => UldDataItem.ArticleId = value;
        }

        /// <summary>
        /// The getter returns the stored text unchanged.
        /// </summary>
        public override string Manufacturer
        {
            get => UldDataItem.Manufacturer;
            set
            {
                // The setter strips invalid characters, then replaces only the first occurrence of
                // the searched literal with the substitute literal, keeping the text before and
                // after it. Any later occurrence stays as it is. The search compares with
                // InvariantCulture, which is case-sensitive.
                var validManufacturerName = value.RemoveInvalidUldChars();

                var siemensIndex = validManufacturerName.IndexOf("SIEMENS", StringComparison.InvariantCulture);
                if (siemensIndex != -1)
                {
                    validManufacturerName = validManufacturerName.Substring(0, siemensIndex) + "JALDETIA" +
                                            validManufacturerName.Substring(siemensIndex + "SIEMENS".Length);
                }

                UldDataItem.Manufacturer = validManufacturerName;
            }
        }

        public string get_Description(short langid)
        {
            return Description[langid];
        }

        public void set_Description(short langid, string pVal)
        {
            Description[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        }

        public IIndexProperty<short, string> Description { get; private set; }

        /// <summary>
        /// Counts the normal light-emitting objects only; emergency objects are counted by
        /// NrEmergencyLightEmittingObj.
        /// </summary>
        public int NrLightEmittingObj => _lightEmittingObjectCache.GetCount();

        /// <summary>
        /// Valid indices run from 0 to count-1. Anything else, including 0 on an empty list, throws
        /// before the cache is asked.
        /// </summary>
        public ILightEmittingObj get_LightEmittingObj(int index)
        {
            if (index < 0 || index >= _lightEmittingObjectCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return _lightEmittingObjectCache.GetAt(index);
        }

        /// <summary>
        /// The dispatch versions return the typed indexed view under an object-typed interface.
        /// </summary>
        IReadOnlyIndexProperty<int, object> IDataItemDisp8.LightEmittingObj => LightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp7.LightEmittingObj => LightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp6.LightEmittingObj => LightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp5.LightEmittingObj => LightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp4.LightEmittingObj => LightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp3.LightEmittingObj => LightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp2.LightEmittingObj => LightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp.LightEmittingObj => LightEmittingObj;
        public IReadOnlyIndexProperty<int, ILightEmittingObj> LightEmittingObj { get; private set; }

        /// <summary>
        /// Dispatch getters return the same wrapper as the typed getter, as object.
        /// </summary>
        object IDataItemDisp.get_LightEmittingObj(int index)
        {
            return this.get_LightEmittingObj(index);
        }

        object IDataItemDisp2.get_LightEmittingObj(int index)
        {
            return this.get_LightEmittingObj(index);
        }

        object IDataItemDisp3.get_LightEmittingObj(int index)
        {
            return this.get_LightEmittingObj(index);
        }

        object IDataItemDisp4.get_LightEmittingObj(int index)
        {
            return this.get_LightEmittingObj(index);
        }

        object IDataItemDisp5.get_LightEmittingObj(int index)
        {
            return this.get_LightEmittingObj(index);
        }

        object IDataItemDisp6.get_LightEmittingObj(int index)
        {
            return this.get_LightEmittingObj(index);
        }

        object IDataItemDisp7.get_LightEmittingObj(int index)
        {
            return this.get_LightEmittingObj(index);
        }

        object IDataItemDisp8.get_LightEmittingObj(int index)
        {
            return this.get_LightEmittingObj(index);
        }

        public int NrEmergencyLightEmittingObj => _emergencyLightEmittingObjectCache.GetCount();

        object IDataItemDisp.get_EmergencyLightEmittingObj(int index)
        {
            return this.get_EmergencyLightEmittingObj(index);
        }

        IReadOnlyIndexProperty<int, object> IDataItemDisp8.EmergencyLightEmittingObj => EmergencyLightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp7.EmergencyLightEmittingObj => EmergencyLightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp6.EmergencyLightEmittingObj => EmergencyLightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp5.EmergencyLightEmittingObj => EmergencyLightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp4.EmergencyLightEmittingObj => EmergencyLightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp3.EmergencyLightEmittingObj => EmergencyLightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp2.EmergencyLightEmittingObj => EmergencyLightEmittingObj;
        IReadOnlyIndexProperty<int, object> IDataItemDisp.EmergencyLightEmittingObj => EmergencyLightEmittingObj;

        /// <summary>
        /// Dispatch adders cast the argument to ILightEmittingObj. A value of another type fails
        /// that cast with InvalidCastException before the typed method's own check runs.
        /// </summary>
        void IDataItemDisp8.AddLightEmittingObj(object pNewVal)
        {
            AddLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        void IDataItemDisp8.AddEmergencyLightEmittingObj(object pNewVal)
        {
            AddEmergencyLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        object IDataItemDisp8.get_EmergencyLightEmittingObj(int index)
        {
            return get_EmergencyLightEmittingObj(index);
        }

        void IDataItemDisp7.AddLightEmittingObj(object pNewVal)
        {
            AddLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        void IDataItemDisp7.AddEmergencyLightEmittingObj(object pNewVal)
        {
            AddEmergencyLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        object IDataItemDisp7.get_EmergencyLightEmittingObj(int index)
        {
            return get_EmergencyLightEmittingObj(index);
        }

        void IDataItemDisp6.AddLightEmittingObj(object pNewVal)
        {
            AddLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        void IDataItemDisp6.AddEmergencyLightEmittingObj(object pNewVal)
        {
            AddEmergencyLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        object IDataItemDisp6.get_EmergencyLightEmittingObj(int index)
        {
            return get_EmergencyLightEmittingObj(index);
        }

        void IDataItemDisp5.AddLightEmittingObj(object pNewVal)
        {
            AddLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        void IDataItemDisp5.AddEmergencyLightEmittingObj(object pNewVal)
        {
            AddEmergencyLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        object IDataItemDisp5.get_EmergencyLightEmittingObj(int index)
        {
            return get_EmergencyLightEmittingObj(index);
        }

        void IDataItemDisp4.AddLightEmittingObj(object pNewVal)
        {
            AddLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        void IDataItemDisp4.AddEmergencyLightEmittingObj(object pNewVal)
        {
            AddEmergencyLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        object IDataItemDisp4.get_EmergencyLightEmittingObj(int index)
        {
            return get_EmergencyLightEmittingObj(index);
        }

        void IDataItemDisp3.AddLightEmittingObj(object pNewVal)
        {
            AddLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        void IDataItemDisp3.AddEmergencyLightEmittingObj(object pNewVal)
        {
            AddEmergencyLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        object IDataItemDisp3.get_EmergencyLightEmittingObj(int index)
        {
            return get_EmergencyLightEmittingObj(index);
        }

        void IDataItemDisp2.AddLightEmittingObj(object pNewVal)
        {
            AddLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        void IDataItemDisp2.AddEmergencyLightEmittingObj(object pNewVal)
        {
            AddEmergencyLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        object IDataItemDisp2.get_EmergencyLightEmittingObj(int index)
        {
            return this.get_EmergencyLightEmittingObj(index);
        }

        void IDataItemDisp.AddLightEmittingObj(object pNewVal)
        {
            AddLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        void IDataItemDisp.AddEmergencyLightEmittingObj(object pNewVal)
        {
            AddEmergencyLightEmittingObj((ILightEmittingObj) pNewVal);
        }

        /// <summary>
        /// Same range rule as get_LightEmittingObj, but checked against the emergency cache.
        /// </summary>
        public ILightEmittingObj get_EmergencyLightEmittingObj(int index)
        {
            if (index < 0 || index >= _emergencyLightEmittingObjectCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return _emergencyLightEmittingObjectCache.GetAt(index);
        }

        public IReadOnlyIndexProperty<int, ILightEmittingObj> EmergencyLightEmittingObj { get; private set; }

        /// <summary>
        /// Only the concrete LightEmittingObj type is accepted. The object is given this item as
        /// its DataItem and marked non-emergency, then appended to the cache under its underlying
        /// object. The item's type then becomes Luminaire, whatever it was before.
        /// </summary>
        public void AddLightEmittingObj(ILightEmittingObj pNewVal)
        {
            if (!(pNewVal is LightEmittingObj lightEmittingObj))
            {
                throw new WrappedCOMException("Argument is not a LightEmittingObj", new ArgumentException());
            }

            // The back-reference and IsEmergency flag are set before the cache insert, so the
            // stored object already reflects its new owner.
            lightEmittingObj.DataItem = this;
            lightEmittingObj.UldLightEmittingObject.IsEmergency = false;
            _lightEmittingObjectCache.AddToList(lightEmittingObj.UldLightEmittingObject, lightEmittingObj);
            UldDataItem.Type = DataItemType.Luminaire;
        }

        /// <summary>
        /// Mirror of AddLightEmittingObj that sets IsEmergency to true and uses the emergency
        /// cache.
        /// </summary>
        public void AddEmergencyLightEmittingObj(ILightEmittingObj pNewVal)
        {
            if (!(pNewVal is LightEmittingObj lightEmittingObj))
            {
                throw new WrappedCOMException("Argument is not a LightEmittingObj", new ArgumentException());
            }

            lightEmittingObj.DataItem = this;
            lightEmittingObj.UldLightEmittingObject.IsEmergency = true;
            _emergencyLightEmittingObjectCache.AddToList(lightEmittingObj.UldLightEmittingObject, lightEmittingObj);
            UldDataItem.Type = DataItemType.Luminaire;
        }

        /// <summary>
        /// File.Exists is false for null, empty or missing paths, so all of those give the
        /// not-found error. A file that exists but that the creator cannot parse gives the
        /// photometry error.
        /// </summary>
        public void LoadFile(string bstrFilename)
        {
            if (!File.Exists(bstrFilename))
            {
                throw new WrappedCOMException("File not found", new FileNotFoundException());
            }

            if (!_uldCreator.TryEnrichDataItem(UldDataItem, bstrFilename))
            {
                throw new WrappedCOMException("Photometry is not parsable");
            }
        }

        /// <summary>
        /// Removes by position. The type returns to Furniture only once both the normal and
        /// emergency lists are empty, so removing the last normal object keeps Luminaire while an
        /// emergency object remains.
        /// </summary>
        public void RemoveLightEmittingObj(int index)
        {
            if (index < 0 || index >= _lightEmittingObjectCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            _lightEmittingObjectCache.RemoveAt(index);
            if (_lightEmittingObjectCache.GetCount() == 0 && _emergencyLightEmittingObjectCache.GetCount() == 0)
            {
                UldDataItem.Type = DataItemType.Furniture;
            }
        }

        /// <summary>
        /// Same range rule and type reset as RemoveLightEmittingObj, applied to the emergency
        /// cache.
        /// </summary>
        public void RemoveEmergencyLightEmittingObj(int index)
        {
            if (index < 0 || index >= _emergencyLightEmittingObjectCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            _emergencyLightEmittingObjectCache.RemoveAt(index);
            if (_lightEmittingObjectCache.GetCount() == 0 && _emergencyLightEmittingObjectCache.GetCount() == 0)
            {
                UldDataItem.Type = DataItemType.Furniture;
            }
        }

        /// <summary>
        /// Reads the whole file into memory. Errors from File.ReadAllBytes, such as a missing file,
        /// propagate as they are rather than as WrappedCOMException.
        /// </summary>
        public void LoadModel3D(string bstrFilename)
        {
            LoadModelFromBytes(File.ReadAllBytes(bstrFilename));
        }

        /// <summary>
        /// Requires a non-blank path and then an attached model, checked in that order. The model
        /// object itself writes the file.
        /// </summary>
        public void SaveModel3D(string bstrFilename)
        {
            if (string.IsNullOrWhiteSpace(bstrFilename))
            {
                throw new WrappedCOMException("Invalid argument", new ArgumentException());
            }

            if (UldDataItem.Model3D is null)
            {
                throw new WrappedCOMException("DataItem has no model", new NullReferenceException());
            }

            UldDataItem.Model3D.SaveFile(bstrFilename);
        }

        public void SaveModel3DToStream(IStream pStream)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// 1 when a model is attached, otherwise 0.
        /// </summary>
        public int HasModel3D()
        {
            return UldDataItem.Model3D is not null ? 1 : 0;
        }

        /// <summary>
        /// Every interface version reads and writes the same Product property.
        /// </summary>
        object IDataItemDisp8.Product => Product;
        object IDataItemDisp7.Product => Product;
        object IDataItemDisp6.Product => Product;
        object IDataItemDisp5.Product => Product;
        object IDataItemDisp4.Product => Product;
        object IDataItemDisp3.Product => Product;
        object IDataItemDisp2.Product => Product;
        object IDataItemDisp.Product => Product;

        IProduct IDataItem8.Product
        {
            get => Product;
            set => Product = value;
        }

        IProduct IDataItem7.Product
        {
            get => Product;
            set => Product = value;
        }

        IProduct IDataItem6.Product
        {
            get => Product;
            set => Product = value;
        }

        IProduct IDataItem5.Product
        {
            get => Product;
            set => Product = value;
        }

        IProduct IDataItem4.Product
        {
            get => Product;
            set => Product = value;
        }

        IProduct IDataItem3.Product
        {
            get => Product;
            set => Product = value;
        }

        IProduct IDataItem2.Product
        {
            get => Product;
            set => Product = value;
        }

        IProduct IDataItem.Product
        {
            get => Product;
            set => Product = value;
        }

        /// <summary>
        /// The setter updates both the wrapper field and the underlying item's Product link. A
        /// value that is not a Product, including null, clears both.
        /// </summary>
        public IProduct Product
        {
            get => _product;
            set
            {
                _product = value as Product;
                UldDataItem.Product = (value as Product)?.UldProduct;
            }
        }

        public int index
        {
            // Position of the underlying item in its product's underlying DataItems list. It is -1
            // without a product, and also -1 when the item is not in that list.
            get => _product?.UldProduct.DataItems.IndexOf(UldDataItem) ?? -1;
            set { }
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

        public string get_OrderNo(short langid)
        {
            return OrderNo[langid];
        }

        public void set_OrderNo(short langid, string pVal)
        {
            OrderNo[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        }

        public IIndexProperty<short, string> OrderNo { get; private set; }

        public string get_AdvertisementText(short langid)
        {
            return AdvertisementText[langid];
        }

        public void set_AdvertisementText(short langid, string pVal)
        {
            AdvertisementText[langid] =
                pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        }

        public IIndexProperty<short, string> AdvertisementText { get; private set; }

        /// <summary>
        /// Integer flag: it reads as 1 or 0, and any nonzero write counts as true, so writing 5
        /// reads back as 1.
        /// </summary>
        public int Rotatable
        {
            get => UldDataItem.IsRotatable ? 1 : 0;
            set => UldDataItem.IsRotatable = value != 0;
        }

        /// <summary>
        /// Same 1/0 convention as Rotatable.
        /// </summary>
        public int IncludedInMeasurement
        {
            get => UldDataItem.IsIncludedInMeasurement ? 1 : 0;
            set => UldDataItem.IsIncludedInMeasurement = value != 0;
        }

        /// <summary>
        /// Boxes each language id key of Texts into an object array, in the dictionary's
        /// enumeration order.
        /// </summary>
        public object AvailableLanguages => UldDataItem.Texts.Keys.Cast<object>().ToArray();

        /// <summary>
        /// All three strings must be non-empty. Missing name and language entries are created on
        /// demand, and an existing entry is overwritten. Calling twice with the same name and
        /// language therefore keeps only the second display name and value.
        /// </summary>
        public void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue)
        {
            if (string.IsNullOrEmpty(bstrName) || string.IsNullOrEmpty(bstrDisplayName) ||
                string.IsNullOrEmpty(bstrValue))
            {
                throw new WrappedCOMException("At least one argument is null or empty", new ArgumentException());
            }

            if (!UldDataItem.UserProperties.ContainsKey(bstrName))
            {
                UldDataItem.UserProperties.Add(bstrName, new UserProperty());
            }

            if (!UldDataItem.UserProperties[bstrName].ContainsKey(langid))
            {
                UldDataItem.UserProperties[bstrName].Add(langid, new UserPropertyContainer());
            }

            var container = UldDataItem.UserProperties[bstrName][langid];

            container.DisplayName = bstrDisplayName;
            container.Value = bstrValue;
        }

        /// <summary>
        /// A missing name or language is a silent no-op. Language id -1 removes the whole named
        /// property, but only when a -1 entry exists under that name; any other id removes just
        /// that language.
        /// </summary>
        public void RemoveUserProperty(string bstrName, short langid)
        {
            if (string.IsNullOrEmpty(bstrName))
            {
                throw new WrappedCOMException("At least one argument is null or empty", new ArgumentException());
            }

            if (!UldDataItem.UserProperties.ContainsKey(bstrName))
            {
                return;
            }

            if (!UldDataItem.UserProperties[bstrName].ContainsKey(langid))
            {
                return;
            }

            if (langid == -1)
                UldDataItem.UserProperties.Remove(bstrName);
            else
                UldDataItem.UserProperties[bstrName].Remove(langid);
        }

        /// <summary>
        /// Outputs are set to empty first. Callers get empty strings when the name is missing or
        /// when TryGetContainerOrFallback finds no container for the language.
        /// </summary>
        public void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue)
        {
            pDisplayName = string.Empty;
            pValue = string.Empty;

            if (string.IsNullOrEmpty(bstrName))
            {
                throw new WrappedCOMException("At least one argument is null or empty", new ArgumentException());
            }

            if (!UldDataItem.UserProperties.ContainsKey(bstrName))
            {
                return;
            }

            if (!UldDataItem.UserProperties[bstrName].TryGetContainerOrFallback(langid, out var container))
            {
                return;
            }

            pDisplayName = container.DisplayName;
            pValue = container.Value;
        }

        private object GetSizeM3D()
        {
            return new object[] { UldDataItem.SizeM3D.X, UldDataItem.SizeM3D.Y, UldDataItem.SizeM3D.Z };
        }

        /// <summary>
        /// Same checks as SetSize, but writes SizeM3D: a value above 500 throws, and at most one
        /// axis may be below 0.001. Example: (1, 0.0001, 0.0001) throws, while (1, 1, 0) passes.
        /// The array elements must be boxed doubles.
        /// </summary>
        private void SetSizeM3D(object arg)
        {
            if (!(arg is object[] objArray))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            var xS = (double)objArray[0];
            var yS = (double)objArray[1];
            var zS = (double)objArray[2];

            if (xS > 500 || yS > 500 || zS > 500)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            if ((xS < 0.001 && yS < 0.001) || (yS < 0.001 && zS < 0.001) || (zS < 0.001 && xS < 0.001))
            {
                throw new WrappedCOMException("At least two sizes have to be >= 0.001",
                    new ArgumentOutOfRangeException());
            }

            UldDataItem.SizeM3D.X = xS;
            UldDataItem.SizeM3D.Y = yS;
            UldDataItem.SizeM3D.Z = zS;
        }

        private object GetRotationM3D()
        {
            return new object[] { UldDataItem.RotationM3D.X, UldDataItem.RotationM3D.Y, UldDataItem.RotationM3D.Z };
        }

        /// <summary>
        /// Rotation of the 3D model, limited to [-360, 360] per axis like SetRotation; no component
        /// is written if any fails.
        /// </summary>
        private void SetRotationM3D(object arg)
        {
            if (!(arg is object[] objArray))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            var x = (double)objArray[0];
            var y = (double)objArray[1];
            var z = (double)objArray[2];

            if (x > 360 || y > 360 || z > 360 || x < -360 || y < -360 || z < -360)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            UldDataItem.RotationM3D.X = x;
            UldDataItem.RotationM3D.Y = y;
            UldDataItem.RotationM3D.Z = z;
        }

        private object GetPositionM3D()
        {
            return new object[] { UldDataItem.PositionM3D.X, UldDataItem.PositionM3D.Y, UldDataItem.PositionM3D.Z };
        }

        /// <summary>
        /// Position of the 3D model, limited to [-500, 500] per axis like SetPosition; no component
        /// is written if any fails.
        /// </summary>
        private void SetPositionM3D(object arg)
        {
            if (!(arg is object[] objArray))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            var x = (double)objArray[0];
            var y = (double)objArray[1];
            var z = (double)objArray[2];

            if (x > 500 || y > 500 || z > 500 || x < -500 || y < -500 || z < -500)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            UldDataItem.PositionM3D.X = x;
            UldDataItem.PositionM3D.Y = y;
            UldDataItem.PositionM3D.Z = z;
        }

        /// <summary>
        /// The dispatch versions of the M3D vectors go through the validating object-array helpers.
        /// </summary>
        object IDataItemDisp8.PositionM3D
        {
            get => GetPositionM3D();
            set => SetPositionM3D(value);
        }

        object IDataItemDisp8.RotationM3D
        {
            get => GetRotationM3D();
            set => SetRotationM3D(value);
        }

        object IDataItemDisp8.SizeM3D
        {
            get => GetSizeM3D();
            set => SetSizeM3D(value);
        }

        object IDataItemDisp7.PositionM3D
        {
            get => GetPositionM3D();
            set => SetPositionM3D(value);
        }

        object IDataItemDisp7.RotationM3D
        {
            get => GetRotationM3D();
            set => SetRotationM3D(value);
        }

        object IDataItemDisp7.SizeM3D
        {
            get => GetSizeM3D();
            set => SetSizeM3D(value);
        }

        object IDataItemDisp6.PositionM3D
        {
            get => GetPositionM3D();
            set => SetPositionM3D(value);
        }

        object IDataItemDisp6.RotationM3D
        {
            get => GetRotationM3D();
            set => SetRotationM3D(value);
        }

        object IDataItemDisp6.SizeM3D
        {
            get => GetSizeM3D();
            set => SetSizeM3D(value);
        }

        object IDataItemDisp5.PositionM3D
        {
            get => GetPositionM3D();
            set => SetPositionM3D(value);
        }

        object IDataItemDisp5.RotationM3D
        {
            get => GetRotationM3D();
            set => SetRotationM3D(value);
        }

        object IDataItemDisp5.SizeM3D
        {
            get => GetSizeM3D();
            set => SetSizeM3D(value);
        }

        object IDataItemDisp4.PositionM3D
        {
            get => GetPositionM3D();
            set => SetPositionM3D(value);
        }

        object IDataItemDisp4.RotationM3D
        {
            get => GetRotationM3D();
            set => SetRotationM3D(value);
        }

        object IDataItemDisp4.SizeM3D
        {
            get => GetSizeM3D();
            set => SetSizeM3D(value);
        }

        object IDataItemDisp3.PositionM3D
        {
            get => GetPositionM3D();
            set => SetPositionM3D(value);
        }

        object IDataItemDisp3.RotationM3D
        {
            get => GetRotationM3D();
            set => SetRotationM3D(value);
        }

        object IDataItemDisp3.SizeM3D
        {
            get => GetSizeM3D();
            set => SetSizeM3D(value);
        }


        /// <summary>
        /// The struct properties write PositionM3D, RotationM3D and SizeM3D directly, without the
        /// range checks of the object-array helpers. A size of 600 or a rotation of 720 is stored
        /// as given on this path.
        /// </summary>
        public tagVec3D PositionM3D
        {
            get => new tagVec3D
            {
                m_X = UldDataItem.PositionM3D.X,
                m_Y = UldDataItem.PositionM3D.Y,
                m_Z = UldDataItem.PositionM3D.Z
            };
            set
            {
                UldDataItem.PositionM3D.X = value.m_X;
                UldDataItem.PositionM3D.Y = value.m_Y;
                UldDataItem.PositionM3D.Z = value.m_Z;
            }
        }

        public tagVec3D RotationM3D
        {
            get => new tagVec3D
            {
                m_X = UldDataItem.RotationM3D.X,
                m_Y = UldDataItem.RotationM3D.Y,
                m_Z = UldDataItem.RotationM3D.Z
            };
            set
            {
                UldDataItem.RotationM3D.X = value.m_X;
                UldDataItem.RotationM3D.Y = value.m_Y;
                UldDataItem.RotationM3D.Z = value.m_Z;
            }
        }

        public tagVec3D SizeM3D
        {
            get => new tagVec3D
            {
                m_X = UldDataItem.SizeM3D.X,
                m_Y = UldDataItem.SizeM3D.Y,
                m_Z = UldDataItem.SizeM3D.Z
            };
            set
            {
                UldDataItem.SizeM3D.X = value.m_X;
                UldDataItem.SizeM3D.Y = value.m_Y;
                UldDataItem.SizeM3D.Z = value.m_Z;
            }
        }

        /// <summary>
        /// Needs an attached model whose attributes hold a non-empty OriginalFilename entry.
        /// Otherwise it throws, with a message naming the part that is absent.
        /// </summary>
        public string Model3DFilename
        {
            get
            {
                if (UldDataItem.Model3D is null)
                {
                    throw new WrappedCOMException("DataItem has no model", new NullReferenceException());
                }

                if (!UldDataItem.Model3D.Attributes.TryGetValue("OriginalFilename", out var filename) ||
                    string.IsNullOrEmpty(filename))
                {
                    throw new WrappedCOMException("OriginalFilename attribute is missing",
                        new NullReferenceException());
                }

                return filename;
            }
        }

        /// <summary>
        /// Builds [isRotatable as 1 or 0, min, max, step, default] for axis 0, 1 or 2. This is the
        /// same layout SetAxisRotateParams reads.
        /// </summary>
        private object GetAxisRotateParams(int index)
        {
            return new object[]
            {
                UldDataItem.RotateParams.AxisParams[index].IsRotatable ? 1 : 0,
                UldDataItem.RotateParams.AxisParams[index].Min,
                UldDataItem.RotateParams.AxisParams[index].Max,
                UldDataItem.RotateParams.AxisParams[index].Step,
                UldDataItem.RotateParams.AxisParams[index].Default,
            };
        }

        /// <summary>
        /// The first element must be a boxed int and the rest boxed doubles. Min and max must lie
        /// in [-180, 180] with min not above max, the default must lie between them, and step must
        /// be in [-180, 180]. Example: (1, -90, 90, 15, 0) is stored, while a default of 100 with
        /// max 90 throws and nothing is written.
        /// </summary>
        private void SetAxisRotateParams(int index, object arg)
        {
            if (!(arg is object[] objArray))
            {
                throw new WrappedCOMException("Invalid type", new ArgumentException());
            }

            var bIsRotatable = (int)objArray[0];
            var dMin = (double)objArray[1];
            var dMax = (double)objArray[2];
            var dStep = (double)objArray[3];
            var dDefaultAngle = (double)objArray[4];

            if (dMin < -180 || dMin > 180 || dMax < -180 || dMax > 180 || dMin > dMax
                || dMax < dMin || dDefaultAngle < dMin || dDefaultAngle > dMax ||
                dStep < -180 || dStep > 180)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            UldDataItem.RotateParams.AxisParams[index].IsRotatable = bIsRotatable != 0;
            UldDataItem.RotateParams.AxisParams[index].Min = dMin;
            UldDataItem.RotateParams.AxisParams[index].Max = dMax;
            UldDataItem.RotateParams.AxisParams[index].Step = dStep;
            UldDataItem.RotateParams.AxisParams[index].Default = dDefaultAngle;
        }

        private tagAxisRotateParameters GetAxisRotateParamsAsTag(int index)
        {
            return new tagAxisRotateParameters
            {
                bIsRotatable = UldDataItem.RotateParams.AxisParams[index].IsRotatable ? 1 : 0,
                dMin = UldDataItem.RotateParams.AxisParams[index].Min,
                dMax = UldDataItem.RotateParams.AxisParams[index].Max,
                dStep = UldDataItem.RotateParams.AxisParams[index].Step,
                dDefaultAngle = UldDataItem.RotateParams.AxisParams[index].Default,
            };
        }

        /// <summary>
        /// Struct form of the same checks and writes as SetAxisRotateParams.
        /// </summary>
        private void SetAxisRotateParamsAsTag(int index, tagAxisRotateParameters arg)
        {
            var bIsRotatable = arg.bIsRotatable;
            var dMin = arg.dMin;
            var dMax = arg.dMax;
            var dStep = arg.dStep;
            var dDefaultAngle = arg.dDefaultAngle;

            if (dMin < -180 || dMin > 180 || dMax < -180 || dMax > 180 || dMin > dMax
                || dMax < dMin || dDefaultAngle < dMin || dDefaultAngle > dMax ||
                dStep < -180 || dStep > 180)
            {
                throw new WrappedCOMException("Argument out of range", new ArgumentOutOfRangeException());
            }

            UldDataItem.RotateParams.AxisParams[index].IsRotatable = bIsRotatable != 0;
            UldDataItem.RotateParams.AxisParams[index].Min = dMin;
            UldDataItem.RotateParams.AxisParams[index].Max = dMax;
            UldDataItem.RotateParams.AxisParams[index].Step = dStep;
            UldDataItem.RotateParams.AxisParams[index].Default = dDefaultAngle;
        }

        /// <summary>
        /// Axis indices 0, 1 and 2 map to X, Y and Z in every interface version.
        /// </summary>
        object IDataItemDisp8.XAxisRotateParams
        {
            get => GetAxisRotateParams(0);
            set => SetAxisRotateParams(0, value);
        }

        object IDataItemDisp8.YAxisRotateParams
        {
            get => GetAxisRotateParams(1);
            set => SetAxisRotateParams(1, value);
        }

        object IDataItemDisp8.ZAxisRotateParams
        {
            get => GetAxisRotateParams(2);
            set => SetAxisRotateParams(2, value);
        }

        object IDataItemDisp7.XAxisRotateParams
        {
            get => GetAxisRotateParams(0);
            set => SetAxisRotateParams(0, value);
        }

        object IDataItemDisp7.YAxisRotateParams
        {
            get => GetAxisRotateParams(1);
            set => SetAxisRotateParams(1, value);
        }

        object IDataItemDisp7.ZAxisRotateParams
        {
            get => GetAxisRotateParams(2);
            set => SetAxisRotateParams(2, value);
        }

        object IDataItemDisp6.XAxisRotateParams
        {
            get => GetAxisRotateParams(0);
            set => SetAxisRotateParams(0, value);
        }

        object IDataItemDisp6.YAxisRotateParams
        {
            get => GetAxisRotateParams(1);
            set => SetAxisRotateParams(1, value);
        }

        object IDataItemDisp6.ZAxisRotateParams
        {
            get => GetAxisRotateParams(2);
            set => SetAxisRotateParams(2, value);
        }

        object IDataItemDisp5.XAxisRotateParams
        {
            get => GetAxisRotateParams(0);
            set => SetAxisRotateParams(0, value);
        }

        object IDataItemDisp5.YAxisRotateParams
        {
            get => GetAxisRotateParams(1);
            set => SetAxisRotateParams(1, value);
        }

        object IDataItemDisp5.ZAxisRotateParams
        {
            get => GetAxisRotateParams(2);
            set => SetAxisRotateParams(2, value);
        }

        public tagAxisRotateParameters XAxisRotateParams
        {
            get => GetAxisRotateParamsAsTag(0);
            set => SetAxisRotateParamsAsTag(0, value);
        }

        public tagAxisRotateParameters YAxisRotateParams
        {
            get => GetAxisRotateParamsAsTag(1);
            set => SetAxisRotateParamsAsTag(1, value);
        }

        public tagAxisRotateParameters ZAxisRotateParams
        {
            get => GetAxisRotateParamsAsTag(2);
            set => SetAxisRotateParamsAsTag(2, value);
        }

        /// <summary>
        /// Null and empty both store string.Empty, so a value set here never reads back as null.
        /// </summary>
        public string M3DName
        {
            get => UldDataItem.M3DName;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    UldDataItem.M3DName = string.Empty;
                }
                else
                {
                    UldDataItem.M3DName = value;
                }
            }
        }

        /// <summary>
        /// The argument must be a byte[]. Any other type fails the cast with InvalidCastException
        /// before loading starts.
        /// </summary>
        public void LoadModel3DFromSafearray(ref object pVar)
        {
            LoadModelFromBytes((byte[]) pVar);
        }

        public void LoadModel3DFromSafearray(object pVar)
        {
            LoadModelFromBytes((byte[])pVar);
        }

        /// <summary>
        /// Parses the bytes into an M3dDescr and hands it to the enricher, which applies it to the
        /// underlying item. The descriptor is disposed here only when parsing fails, and the
        /// original exception is then rethrown. On success it is passed on undisposed.
        /// </summary>
        private void LoadModelFromBytes(byte[] data)
        {
            var m3dDescr = new M3dDescr();
            try
            {
                m3dDescr.LoadFile(data);
            }
            catch
            {
                m3dDescr.Dispose();
                throw;
            }

            _uldObjectEnricher.Enrich(UldDataItem, m3dDescr);
        }

        /// <summary>
        /// Nested items are exposed only by interface versions 7 and 8.
        /// </summary>
        object IDataItemDisp8.get_DataItem(int index) => this.get_DataItem(index);
        IReadOnlyIndexProperty<int, object> IDataItemDisp8.DataItem => _dataItem;
        IReadOnlyIndexProperty<int, object> IDataItemDisp7.DataItem => _dataItem;
        object IDataItemDisp7.get_DataItem(int index) => this.get_DataItem(index);

        /// <summary>
        /// The index must be within 0 to NrDataItems-1; out-of-range values throw before the cache
        /// is read.
        /// </summary>
        public IDataItem get_DataItem(int index)
        {
            if (index < 0 || index >= _dataItemCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return _dataItemCache.GetAt(index);
        }

        IReadOnlyIndexProperty<int, IDataItem> IDataItem7.DataItem => _dataItem;
        IReadOnlyIndexProperty<int, IDataItem> IDataItem8.DataItem => _dataItem;
        public int NrDataItems => _dataItemCache.GetCount();

        /// <summary>
        /// Null throws, and a non-DataItem implementation fails the cast with InvalidCastException.
        /// The child is appended to the cache, then given this item as parent and this item's
        /// product. Those setters also update its underlying Parent and Product links.
        /// </summary>
        private void AddDataItem(IDataItem pNewItem)
        {
            if (pNewItem is null)
            {
                throw new WrappedCOMException("Argument is null", new ArgumentNullException());
            }

            var newDataItem = (DataItem) pNewItem;
            _dataItemCache.AddToList(newDataItem.UldDataItem, newDataItem);

            newDataItem.index = _dataItemCache.GetCount();
            newDataItem.DataItemParent = this;
            newDataItem.Product = this.Product;
        }

        void IDataItem7.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);
        void IDataItem8.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);
        void IDataItemDisp7.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);
        void IDataItemDisp8.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);

        /// <summary>
        /// Same range rule as get_DataItem; the child at that position is removed from the cache.
        /// </summary>
        public void RemoveDataItem(int index)
        {
            if (index < 0 || index >= _dataItemCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            _dataItemCache.RemoveAt(index);
        }

        /// <summary>
        /// Both flags come from the underlying Parent link, not the wrapper field, and exactly one
        /// of them is 1.
        /// </summary>
        public int IsProductChild => UldDataItem.Parent is null ? 1 : 0;

        public int IsDataItemChild => UldDataItem.Parent is not null ? 1 : 0;

        object IDataItemDisp8.DataItemParent => DataItemParent;
        object IDataItemDisp7.DataItemParent => DataItemParent;

        /// <summary>
        /// The setter rejects null. A value that is not a DataItem is stored as null in both the
        /// wrapper field and the underlying Parent link.
        /// </summary>
        public IDataItem DataItemParent
        {
            get => _dataItemParent;
            set
            {
                if (value is null)
                {
                    throw new WrappedCOMException("Value is NULL", new NullReferenceException());
                }
                var dataItem = value as DataItem;
                _dataItemParent = dataItem;
                UldDataItem.Parent = dataItem?.UldDataItem;

            }
        }

        /// <summary>
        /// Concatenates positions from the top down without separators: the parent's identifier
        /// followed by this item's index in the parent's underlying DataItems. Example: an item at
        /// index 2 of its product gives "2", its child at index 0 gives "20", and that child's
        /// child at index 1 gives "201".
        /// </summary>
        public string NestingIdentifier
        {
            get
            {
                if (_dataItemParent is not null)
                {
                    return _dataItemParent.NestingIdentifier + _dataItemParent.UldDataItem.DataItems.IndexOf(UldDataItem).ToString();
                }

                // A top-level item uses only its own index in the product's underlying list. With
                // neither a parent wrapper nor an underlying product, the getter throws.
                if (UldDataItem.Product is not null)
                {
                    return string.Empty + UldDataItem.Product.DataItems.IndexOf(UldDataItem);
                }

                throw new WrappedCOMException("No parent available for this operation");
            }
        }

        /// <summary>
        /// Adds PositionM3D values up the parent chain, with no rotation applied. A parent at (1,
        /// 0, 0) with a child at (0, 2, 0) gives (1, 2, 0) for the child. The recursion stops at an
        /// item whose parent field is null, which returns its own PositionM3D.
        /// </summary>
        private Vector3D GetAbsolutePositionM3D()
        {
            var newVector = new Vector3D();
            if (_dataItemParent is not null)
            {
                newVector = _dataItemParent.GetAbsolutePositionM3D();
            }

            return newVector + UldDataItem.PositionM3D;
        }

        /// <summary>
        /// Boxed [x, y, z] form for the dispatch interfaces.
        /// </summary>
        private object GetAbsolutePositionM3DAsObj()
        {
            var vector = GetAbsolutePositionM3D();
            return new object[] { vector.X, vector.Y, vector.Z };
        }

        object IDataItemDisp8.AbsolutePositionM3D => GetAbsolutePositionM3DAsObj();
        int IDataItemDisp8.RotationOrder => (int) UldDataItem.RotationOrder;
        object IDataItemDisp7.AbsolutePositionM3D => GetAbsolutePositionM3DAsObj();
        int IDataItemDisp7.RotationOrder => (int) UldDataItem.RotationOrder;

        public tagVec3D AbsolutePositionM3D
        {
            get
            {
                var vector = GetAbsolutePositionM3D();
                return new tagVec3D
                {
                    m_X = vector.X,
                    m_Y = vector.Y,
                    m_Z = vector.Z
                };
            }
        }

        /// <summary>
        /// Converts between the interface enum and the underlying enum through their int values, so
        /// the two enums must keep matching numbering.
        /// </summary>
        public tagJointRotationOrder RotationOrder
        {
            get => ((int)UldDataItem.RotationOrder).ToEnum<tagJointRotationOrder, int>();
            set => UldDataItem.RotationOrder = ((int)value).ToEnum<JointRotationOrder, int>();
        }

        /// <summary>
        /// The result is true if the product reports advanced mode, the item has nested children,
        /// has an underlying parent, or carries its own flag. Each check can only turn the result
        /// on, so their order does not matter.
        /// </summary>
        public void UseAdvancedJointMode(ref int pVal)
        {
            var useAdvancedJointMode = false;
            if (_product is not null)
            {
                useAdvancedJointMode = _product.UseAdvancedJointMode != 0;
            }

            if (_dataItemCache.GetCount() > 0)
            {
                useAdvancedJointMode = true;
            }

            if (UldDataItem.Parent is not null)
            {
                useAdvancedJointMode = true;
            }

            if (UldDataItem.UseAdvancedJointMode)
            {
                useAdvancedJointMode = true;
            }

            // Only a true result writes 1 to pVal. Otherwise pVal keeps the value the caller
            // passed in, so callers need to initialise it to 0.
            if (useAdvancedJointMode)
            {
                pVal = 1;
            }
        }

        /// <summary>
        /// Sets the flag on this item, on the product, and on the direct underlying children.
        /// </summary>
        public void SetAdvancedJointMode()
        {
            UldDataItem.UseAdvancedJointMode = true;

            if(this.Product is not null)
            {
                ((Product)this.Product).SetAdvancedJointMode();
            }

            // Only direct children in UldDataItem.DataItems are flagged; deeper descendants are
            // not visited by this loop.
            for (var i = 0; i < UldDataItem.DataItems.Count; i++)
            {
                UldDataItem.DataItems[i].UseAdvancedJointMode = true;
            }
        }

        /// <summary>
        /// Routes an int through the RotationOrder setter, which converts it to the underlying
        /// enum.
        /// </summary>
        public void SetRotationOrder(int newVal)
        {
            RotationOrder = newVal.ToEnum<tagJointRotationOrder, int>();
        }

        #endregion
    }
}
