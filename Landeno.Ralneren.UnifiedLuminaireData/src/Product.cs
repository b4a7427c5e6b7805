/*
 * Exposes one luminaire product to COM callers by turning each call on a legacy interface into a
 * read or write on a single underlying UldProduct model. That model holds language-keyed texts,
 * mounting parameters keyed by mounting type, pictures, user properties, data items and 3D models.
 * The constructor builds index-property wrappers over the model's dictionaries and a reference
 * cache that pairs each underlying data item with a DataItem wrapper. Every load path (file, byte
 * array, copy) replaces the model's content and then reloads that cache, so data item indexes
 * match the loaded data. The versioned dispatch interfaces are met by explicit implementations
 * that forward to the public members, and argument errors are raised as WrappedCOMException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Landeno.Ralneren.UnifiedLuminaireData.Extensions;
using Landeno.PhotometrySuite.Gfx.Factory;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;
using M3DToolBox.Impl;
using M3DToolBoxLegacy.Impl.Exceptions;
using SixLabors.ImageSharp;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.Mountings;
using UnifiedLuminaireDataTools.Impl.Picture;
using UnifiedLuminaireDataTools.Impl.UserProperty;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// CD0BE6E9-A462-423D-9E26-B95DFA430249
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("CD0BE6E9-A462-423D-9E26-B95DFA430249")]
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Needed for legacy")]
    [SuppressMessage("Style", "CA1721:Eigenschaftsnamen dürfen nicht mit Get... beginnen", Justification = "Legacy needs it")]
    [SuppressMessage("ApiDesign", "RS0022:Constructor make noninheritable base class inheritable", Justification = "Needed because of COM inheritance")]
    [SuppressMessage("Usage", "CA2214:Nicht virtuelle Methoden nicht in Konstruktoren aufrufen", Justification = "Is save here because no 3rd party code is being called, just our own classes")]
    public class Product : EulumdatBase, IProduct7, IProductDisp7, IProductDisp6, IProductDisp5, IProductDisp4, IProductDisp3, IProductDisp2, IProductDisp, IEquatable<Product>
    {
        /// <summary>
        /// Collaborators for file-type and URL detection, downloading, photometry parsing and 3D
        /// model enrichment; the constructor substitutes each one's DefaultInstance when it is
        /// passed null.
        /// </summary>
        private readonly IFileHelper _fileHelper;
        private readonly IDownloader _downloader;
        private readonly IUldCreator _uldCreator;
        private readonly IUldObjectEnricher _uldObjectEnricher;

        /// <summary>
        /// Keeps a DataItem wrapper for each IUldDataItem in UldProduct.DataItems; NrDataItems,
        /// get_DataItem and RemoveDataItem index through it, so it must be reloaded whenever the
        /// model's data items are replaced by a load.
        /// </summary>
        private readonly IReferenceCache<IUldDataItem, DataItem> _dataItemCache;
        /// <summary>
        /// The wrapped model; equality and hashing are delegated to it, and because the field is
        /// readonly a Product never switches to a different model instance, even in Copy.
        /// </summary>
        internal readonly IUldProduct UldProduct;
        /// <summary>
        /// Wrapper around UldProduct.FilterController, created in the constructor or lazily by the
        /// FilterController getter, and replaced by its setter.
        /// </summary>
        private FilterController _filterController;
        /// <summary>
        /// Last value given to the ReferencePlane setter, returned only when the mounting type
        /// yields no defined plane.
        /// </summary>
        private int _referencePlane;

        #region Operators

        /// <summary>
        /// Two distinct Product wrappers are equal when their underlying models compare equal by
        /// the model's own Equals, so wrappers around the same model count as equal.
        /// </summary>
        public bool Equals(Product other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(UldProduct, other.UldProduct);
        }

        /// <summary>
        /// Accepts only Product instances; any other type, or null, yields false through the
        /// pattern match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is Product other && Equals(other);
        }

        /// <summary>
        /// Uses the model's hash so that it agrees with Equals; it stays stable as long as the
        /// model's own hash does.
        /// </summary>
        public override int GetHashCode()
        {
            return UldProduct.GetHashCode();
        }

        /// <summary>
        /// Checking ReferenceEquals first makes two null operands equal; a single null operand is
        /// unequal, and only then is the instance Equals called, so it never runs on null.
        /// </summary>
        public static bool operator ==(Product left, Product right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (left is null)
            {
                return false;
            }

            if (right is null)
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(Product left, Product right)
        {
            return !(left == right);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless constructor for COM activation: starts with a new empty UldProduct and
        /// every default collaborator.
        /// </summary>
        public Product() : this(null, null, null, null, null){}
        /// <summary>
        /// Wraps an existing model and keeps the default collaborators.
        /// </summary>
        internal Product(IUldProduct uldProduct) : this(uldProduct, null, null, null, null) { }

        /// <summary>
        /// Builds all the index-property wrappers against the chosen model, so the model has to be
        /// fixed before any of them is created.
        /// </summary>
        internal Product(IUldProduct uldProduct, IFileHelper fileHelper, IUldCreator uldCreator, IDownloader downloader = null,
            IUldObjectEnricher uldObjectEnricher = null)
        {
            _fileHelper = fileHelper ?? FileHelper.DefaultInstance;
            _uldCreator = uldCreator ?? UldCreator.DefaultInstance;
            _uldObjectEnricher = uldObjectEnricher ?? UldObjectEnricher.DefaultInstance;

            UldProduct = uldProduct ?? new UldProduct();

            _downloader = downloader ?? Downloader.DefaultInstance;

            // EtaBelow starts at 100.0 and keeps that value until a load finds a photometric
            // object to take it from.
            EtaBelow = 100.0;

            // Each text property gets UldProduct.Texts (keyed by language id), a getter lambda, a
            // setter lambda that strips characters invalid in the data format via
            // RemoveInvalidUldChars, and a lambda giving an empty-string default.
            OrderNo = new StringIndexProperty<IProductTextContainer, string>(UldProduct.Texts, x => x.OrderNo,
                (x, y) => x.OrderNo = y.RemoveInvalidUldChars(), () => string.Empty);

            Assortment = new StringIndexProperty<IProductTextContainer, string>(UldProduct.Texts, x => x.Assortment,
                (x, y) => x.Assortment = y.RemoveInvalidUldChars(), () => string.Empty);

            Family = new StringIndexProperty<IProductTextContainer, string>(UldProduct.Texts, x => x.Family,
                (x, y) => x.Family = y.RemoveInvalidUldChars(), () => string.Empty);

            Description = new StringIndexProperty<IProductTextContainer, string>(UldProduct.Texts, x => x.Description,
                (x, y) => x.Description = y.RemoveInvalidUldChars(), () => string.Empty);

            // Mounting parameters are keyed by UldMountingTypes; the last lambda turns the int
            // index a COM caller passes into that enum by a plain cast, and the default value is
            // 0.0.
            DefaultDistance = new DoubleIndexProperty<IMountingParameterContainer, UldMountingTypes, double>(UldProduct.DefaultMountingParams,
                x => x.DefaultDistance, (x, y) => x.DefaultDistance = y, () => 0.0, x => (UldMountingTypes) x);

            ArticleNo = new StringIndexProperty<IProductTextContainer, string>(UldProduct.Texts, x => x.ArticleNo,
                (x, y) => x.ArticleNo = y.RemoveInvalidUldChars(),() => string.Empty);

            ArticleName = new StringIndexProperty<IProductTextContainer, string>(UldProduct.Texts, x => x.ArticleName,
                (x, y) => x.ArticleName = y.RemoveInvalidUldChars(), () => string.Empty);

            ExtraRef = new StringIndexProperty<IProductTextContainer, string>(UldProduct.Texts, x => x.ExtraRef,
                (x, y) => x.ExtraRef = y.RemoveInvalidUldChars(), () => string.Empty);

            AdvertisementText = new StringIndexProperty<IProductTextContainer, string>(UldProduct.Texts, x => x.TenderText,
                (x, y) => x.TenderText = y.RemoveInvalidUldChars(), () => string.Empty);

            DefaultMountingHeight = new DoubleIndexProperty<IMountingParameterContainer, UldMountingTypes, double>(UldProduct.DefaultMountingParams,
                x => x.DefaultMountingHeight, (x, y) => x.DefaultMountingHeight = y, () => 0.0, x => (UldMountingTypes)x);

            // The read-only index properties delegate to the matching get_ methods, so the bounds
            // checks and exceptions of those methods apply to indexer access as well.
            DataItem = new ReadOnlyObjectIndexProperty<int, IDataItem>(get_DataItem);
            UserDataItem = new ReadOnlyObjectIndexProperty<int, IUserDataItem>(get_UserDataItem);

            Picture = new ReadOnlyObjectIndexProperty<int, byte[]>(get_Picture);
            PictureSize = new ReadOnlyObjectIndexProperty<int, int>(get_PictureSize);
            PictureFromSize = new ReadOnlyObjectIndexProperty<int, byte[]>(get_PictureFromSize);
            PictureURL = new ReadOnlyObjectIndexProperty<int, string>(get_PictureURL);

            UserPicture = new ReadOnlyObjectIndexProperty<int, byte[]>(get_UserPicture);
            UserPictureSize = new ReadOnlyObjectIndexProperty<int, int>(get_UserPictureSize);
            UserPictureURL = new ReadOnlyObjectIndexProperty<int, string>(get_UserPictureURL);

            // The cache factory wraps each underlying data item in a DataItemClass that points
            // back to this product, and the cache is seeded with the data items the model already
            // holds.
            _dataItemCache = new ReferenceCache<IUldDataItem, DataItem>(
                dataItem => new DataItemClass(dataItem, this, null, null, null),
                UldProduct.DataItems);

            // A filter controller wrapper is made up front only when the model has one; otherwise
            // the FilterController getter creates it on first access.
            if (UldProduct.FilterController != null)
            {
                _filterController = new FilterControllerClass(UldProduct.FilterController, this);
            }
        }

        #endregion

        /// <summary>
        /// Writes pass through RemoveInvalidUldChars, so the stored manufacturer can differ from
        /// the string that was assigned.
        /// </summary>
        public override string Manufacturer
        {
            get => UldProduct.Manufacturer;
            set => UldProduct.Manufacturer = value.RemoveInvalidUldChars();
        }

        #region IRalnerenLuminaire2 Members

        /// <summary>
        /// Reads the order number for one language id through the OrderNo index property.
        /// </summary>
        [ComAlias("BOOL64")]
        public string get_OrderNo(short langid) => OrderNo[langid];

        /// <summary>
        /// A null value is rejected with a wrapped ArgumentNullException before the index property
        /// is touched; any other value is cleaned by the index property's setter.
        /// </summary>
        [ComAlias("BOOL64")]
        public void set_OrderNo(short langid, string pVal) => OrderNo[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        [CustomCoreMember(UlmCoreMember.EULumDat_OrderNo)]
        public IIndexProperty<short, string> OrderNo { get; private set; }

        /// <summary>
        /// Casts straight between int and LuminaireTypes, so no check is made that the value is a
        /// defined member.
        /// </summary>
        [ComAlias("BOOL64")]
        public int Type { get => (int)UldProduct.Types; set => UldProduct.Types = (LuminaireTypes)value; }

        /// <summary>
        /// Legacy single-language name, mapped onto ArticleName for language id 0.
        /// </summary>
        [ComAlias("BOOL64")]
        public override string LumName
        {
            get => get_ArticleName(0);
            set => set_ArticleName(0, value);
        }

        /// <summary>
        /// Legacy single-language number, mapped onto ArticleNo for language id 0.
        /// </summary>
        [ComAlias("BOOL64")]
        public override string LumNr
        {
            get => get_ArticleNo(0);
            set => set_ArticleNo(0, value);
        }

        /// <summary>
        /// Held on this wrapper rather than in the model; LoadFile and LoadFromSafearray overwrite
        /// it from the first photometric object they find.
        /// </summary>
        public sealed override double EtaBelow { get; set; }

        #endregion

        #region IProduct Members

        [ComAlias("BOOL64")]
        [CustomCoreMember(UlmCoreMember.EULumDat_Assortment)]
        public string get_Assortment(short langid) => Assortment[langid];

        [ComAlias("BOOL64")]
        public void set_Assortment(short langid, string pVal) => Assortment[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        [CustomCoreMember(UlmCoreMember.EULumDat_Assortment)]
        public IIndexProperty<short, string> Assortment { get; private set; }

        [ComAlias("BOOL64")]
        [CustomCoreMember(UlmCoreMember.EULumDat_Family)]
        public string get_Family(short langid) => Family[langid];

        [ComAlias("BOOL64")]
        public void set_Family(short langid, string pVal) => Family[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        [CustomCoreMember(UlmCoreMember.EULumDat_Family)]
        public IIndexProperty<short, string> Family { get; private set; }

        /// <summary>
        /// Passed straight through to the model; UniqueID formats this value as hexadecimal.
        /// </summary>
        public int ArticleID
        {
            get => UldProduct.ArticleId; 
            set => UldProduct.ArticleId = value;
        }

        [ComAlias("BOOL64")]
        [CustomCoreMember(UlmCoreMember.EULumDat_Description)]
        public string get_Description(short langid) => Description[langid];

        [ComAlias("BOOL64")]
        public void set_Description(short langid, string pVal) => Description[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        [CustomCoreMember(UlmCoreMember.EULumDat_Description)]
        public IIndexProperty<short, string> Description { get; private set; }

        /// <summary>
        /// Converted both ways by the ToRalnerenTimestamp and CreateRalnerenTimestamp extensions
        /// between the COM int form and the model's timestamp type.
        /// </summary>
        public int TimeStamp
        {
            get => UldProduct.TimeStamp.ToRalnerenTimestamp();
            set => UldProduct.TimeStamp = value.CreateRalnerenTimestamp();
        }

        public int MountingType
        {
            get => (int)UldProduct.MountingType;
            set => UldProduct.MountingType = (UldMountingTypes)value;
        }

        /// <summary>
        /// The plane derived from the mounting type takes precedence. For example, after setting 3,
        /// the getter returns 3 only while GetReferencePlaneFromMountingType yields PlaneUndefined;
        /// otherwise it returns the derived plane.
        /// </summary>
        public int ReferencePlane
        {
            get
            {
                var referencePlane = UldProduct.GetReferencePlaneFromMountingType();
                return referencePlane == UldReferencePlanes.PlaneUndefined ? _referencePlane : (int)referencePlane;
            }
            set
            {
                // The setter writes both the model and the local fallback, so the value can still
                // be read back when the mounting type defines no plane.
                UldProduct.ReferencePlane = (UldReferencePlanes)value;
                _referencePlane = value;
            }
        }

        /// <summary>
        /// Looks up the parameters for the mounting type and returns 0 when that type has no entry;
        /// a read never adds one.
        /// </summary>
        [ComAlias("BOOL64")]
        public double get_DefaultDistance(int lMountingType)
        {
            var mountingType = (UldMountingTypes)lMountingType;

            return UldProduct.DefaultMountingParams.ContainsKey(mountingType)
                ? UldProduct.DefaultMountingParams[mountingType].DefaultDistance
                : 0d;
        }

        /// <summary>
        /// The first write for a mounting type creates its parameter container. For example,
        /// set_DefaultDistance(2, 3.5) on an empty dictionary adds an entry for type 2 and then
        /// stores 3.5 in it.
        /// </summary>
        [ComAlias("BOOL64")]
        public void set_DefaultDistance(int lMountingType, double pVal)
        {
            var mountingType = (UldMountingTypes)lMountingType;

            if (!UldProduct.DefaultMountingParams.ContainsKey(mountingType))
            {
                UldProduct.DefaultMountingParams.Add(mountingType, new MountingParameterContainer());
            }

            UldProduct.DefaultMountingParams[mountingType].DefaultDistance = pVal;
        }
        [CustomCoreMember(UlmCoreMember.ProductFooter_DefaultDistance)]
        public IIndexProperty<int, double> DefaultDistance { get; private set; }

        /// <summary>
        /// Valid indexes run from 0 to NrDataItems - 1; anything outside raises a wrapped
        /// IndexOutOfRangeException, and otherwise the wrapper held by the cache is returned.
        /// </summary>
        [ComAlias("BOOL64")]
        public IDataItem get_DataItem(int index)
        {
            if (index < 0 || index >= _dataItemCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            return _dataItemCache.GetAt(index);
        }

        /// <summary>
        /// Each dispatch interface version sees the same typed DataItem property as an object-typed
        /// one; the ComAlias on the return type differs between versions.
        /// </summary>
        IReadOnlyIndexProperty<int, object> IProductDisp7.DataItem => DataItem;

        [return: ComAlias("IRalnerenLuminaireData2")]
        object IProductDisp7.get_DataItem(int index) => get_DataItem(index);

        IReadOnlyIndexProperty<int, object> IProductDisp6.DataItem => DataItem;
        IReadOnlyIndexProperty<int, object> IProductDisp5.DataItem => DataItem;
        IReadOnlyIndexProperty<int, object> IProductDisp4.DataItem => DataItem;
        IReadOnlyIndexProperty<int, object> IProductDisp3.DataItem => DataItem;
        IReadOnlyIndexProperty<int, object> IProductDisp2.DataItem => DataItem;
        IReadOnlyIndexProperty<int, object> IProductDisp.DataItem => DataItem;
        public IReadOnlyIndexProperty<int, IDataItem> DataItem { get; private set; }

        [return: ComAlias("IRalnerenLuminaireData")]
        object IProductDisp.get_DataItem(int index) => get_DataItem(index);

        [return: ComAlias("IRalnerenLuminaireData2")]
        object IProductDisp2.get_DataItem(int index) => get_DataItem(index);

        [return: ComAlias("IRalnerenLuminaireData")]
        object IProductDisp3.get_DataItem(int index) => get_DataItem(index);

        [return: ComAlias("IRalnerenLuminaireData2")]
        object IProductDisp4.get_DataItem(int index) => get_DataItem(index);

        [return: ComAlias("IRalnerenLuminaireData")]
        object IProductDisp5.get_DataItem(int index) => get_DataItem(index);

        [return: ComAlias("IRalnerenLuminaireData2")]
        object IProductDisp6.get_DataItem(int index) => get_DataItem(index);

        /// <summary>
        /// Counted from the cache rather than from UldProduct.DataItems, which keeps it consistent
        /// with get_DataItem's bounds.
        /// </summary>
        public int NrDataItems => _dataItemCache.GetCount();

        /// <summary>
        /// Casts to the concrete DataItem type, so an IDataItem implemented by another class fails
        /// with InvalidCastException. The item's Product back-reference is set before the model
        /// item and its wrapper are added to the cache.
        /// </summary>
        [ComAlias("BOOL64")]
        public void AddDataItem(IDataItem pNewItem)
        {
            var dataItem = (DataItem)pNewItem;
            dataItem.Product = this;
            _dataItemCache.AddToList(dataItem.UldDataItem, dataItem);

            // If the added item has nested data items, or its joint-mode query returns nonzero,
            // advanced joint mode is switched on for the whole product; nothing in this class
            // switches it off again.
            var nrDataItems = dataItem.NrDataItems;
            var jointMode = 0;
            dataItem.UseAdvancedJointMode(ref jointMode);

            if (nrDataItems > 0 || jointMode != 0)
            {
                SetAdvancedJointMode();
            }
        }

        /// <summary>
        /// The dispatch versions take an untyped argument and cast it to IDataItem before the typed
        /// overload runs.
        /// </summary>
        void IProductDisp.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);
        void IProductDisp2.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);
        void IProductDisp3.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);
        void IProductDisp4.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);
        void IProductDisp5.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);
        void IProductDisp6.AddDataItem(object pNewItem) => AddDataItem((IDataItem)pNewItem);

        [ComAlias("BOOL64")]
        public void AddDataItem(object pNewItem)
        {
        }

        /// <summary>
        /// Removes through the cache after the same bounds check as get_DataItem; later items move
        /// down by one index.
        /// </summary>
        [ComAlias("BOOL64")]
        public void RemoveDataItem(int index)
        {
            if (index < 0 || index >= _dataItemCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }

            _dataItemCache.RemoveAt(index);
        }

        /// <summary>
        /// The same forwarding as for DataItem, with the typed UserDataItem property seen as
        /// object-typed on each dispatch version.
        /// </summary>
        IReadOnlyIndexProperty<int, object> IProductDisp7.UserDataItem => UserDataItem;

        [return: ComAlias("IRalnerenLuminaireData2")]
        object IProductDisp7.get_UserDataItem(int index) => get_UserDataItem(index);

        IReadOnlyIndexProperty<int, object> IProductDisp6.UserDataItem => UserDataItem;

        [return: ComAlias("IRalnerenLuminaireData2")]
        object IProductDisp6.get_UserDataItem(int index) => get_UserDataItem(index);

        IReadOnlyIndexProperty<int, object> IProductDisp5.UserDataItem => UserDataItem;
        IReadOnlyIndexProperty<int, object> IProductDisp4.UserDataItem => UserDataItem;
        IReadOnlyIndexProperty<int, object> IProductDisp3.UserDataItem => UserDataItem;
        IReadOnlyIndexProperty<int, object> IProductDisp2.UserDataItem => UserDataItem;
        IReadOnlyIndexProperty<int, object> IProductDisp.UserDataItem => UserDataItem;

        [return: ComAlias("IRalnerenLuminaireData2")]
        object IProductDisp5.get_UserDataItem(int index) => get_UserDataItem(index);

        [return: ComAlias("IRalnerenLuminaireData")]
        object IProductDisp4.get_UserDataItem(int index) => get_UserDataItem(index);

        [return: ComAlias("IRalnerenLuminaireData2")]
        object IProductDisp3.get_UserDataItem(int index) => get_UserDataItem(index);

        [return: ComAlias("IRalnerenLuminaireData")]
        object IProductDisp2.get_UserDataItem(int index) => get_UserDataItem(index);

        [return: ComAlias("IRalnerenLuminaireData2")]
        object IProductDisp.get_UserDataItem(int index) => get_UserDataItem(index);

        [ComAlias("BOOL64")]
        public IUserDataItem get_UserDataItem(int index)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public IReadOnlyIndexProperty<int, IUserDataItem> UserDataItem { get; private set; }

        public int NrUserDataItems { get => throw new WrappedCOMException("Not implemented", new NotImplementedException()); }

        [ComAlias("BOOL64")]
        public void AddUserDataItem(IUserDataItem pNewItem)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        void IProductDisp.AddUserDataItem(object pNewItem) => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        void IProductDisp2.AddUserDataItem(object pNewItem) => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        void IProductDisp3.AddUserDataItem(object pNewItem) => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        void IProductDisp4.AddUserDataItem(object pNewItem) => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        void IProductDisp5.AddUserDataItem(object pNewItem) => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        void IProductDisp6.AddUserDataItem(object pNewItem) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        [ComAlias("BOOL64")]
        public void AddUserDataItem(object pNewItem)
        {
        }

        [ComAlias("BOOL64")]
        public void RemoveUserDataItem(int index)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// Sizes from 50 to 1024 are accepted. Pictures are scanned in list order, and the first
        /// one whose Size is less than 50 away is returned, not the closest one. For example, a
        /// request for 200 with sizes 128, 240 and 180 gives distances 72, 40 and 20 and returns
        /// the 240 picture.
        /// </summary>
        [ComAlias("BOOL64")]
        public byte[] get_PictureFromSize(int ulSize)
        {
            if (ulSize < 50 || ulSize > 1024) { throw new WrappedCOMException("Size must lie between 50 and 1024", new ArgumentException()); }

            foreach (var item in UldProduct.Pictures)
            {
                var difference = Math.Abs(ulSize - item.Size);
                if (difference < 50 && difference >= 0)
                {
                    return item.PictureData.Data;
                }
            }
            // Reached when no stored picture is within 49 of the requested size, including when
            // the list is empty.
            throw new WrappedCOMException("File with the given size could not be found", new ArgumentException());
        }

        [CustomCoreMember(UlmCoreMember.ProductFooter_PictureFromSize)]
        [SuppressMessage("Design", "CA1043:Verwenden Sie Integer- oder String-Indizes bei Indexeigenschaften.", Justification = "Needed for legacy")]
        public IReadOnlyIndexProperty<int, byte[]> PictureFromSize { get; private set; }

        /// <summary>
        /// Returns the stored bytes as they are, with no decoding or format conversion;
        /// GetPictureAsSafearray re-encodes instead.
        /// </summary>
        [ComAlias("BOOL64")]
        public byte[] get_Picture(int index)
        {
            if (index < 0 || index >= UldProduct.Pictures.Count) { throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException()); }

            return UldProduct.Pictures[index].PictureData.Data;
        }

        [CustomCoreMember(UlmCoreMember.ProductFooter_Picture)]
        [SuppressMessage("Design", "CA1043:Verwenden Sie Integer- oder String-Indizes bei Indexeigenschaften.", Justification = "Needed because of legacy interfaces")]
        public IReadOnlyIndexProperty<int, byte[]> Picture { get; private set; }

        /// <summary>
        /// Returns the URL stored on the picture at that index, after the same bounds check as
        /// get_Picture.
        /// </summary>
        [ComAlias("BOOL64")]
        public string get_PictureURL(int index)
        {
            if (index < 0 || index >= UldProduct.Pictures.Count) { throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException()); }

            return UldProduct.Pictures[index].Url;
        }

        IReadOnlyIndexProperty<int, string> IProductDisp6.PictureURL => PictureURL;
        IReadOnlyIndexProperty<int, string> IProductDisp5.PictureURL => PictureURL;
        IReadOnlyIndexProperty<int, string> IProductDisp4.PictureURL => PictureURL;
        IReadOnlyIndexProperty<int, string> IProductDisp3.PictureURL => PictureURL;
        IReadOnlyIndexProperty<int, string> IProductDisp2.PictureURL => PictureURL;
        IReadOnlyIndexProperty<int, string> IProductDisp.PictureURL => PictureURL;

        [CustomCoreMember(UlmCoreMember.ProductFooter_PictureURL)]
        [SuppressMessage("Design", "CA1043:Verwenden Sie Integer- oder String-Indizes bei Indexeigenschaften.", Justification = "Needed because of legacy interfaces")]
        public IReadOnlyIndexProperty<int, string> PictureURL { get; private set; }

        /// <summary>
        /// Returns the picture's stored Size, the value get_PictureFromSize compares requests
        /// against.
        /// </summary>
        [ComAlias("BOOL64")]
        public int get_PictureSize(int index)
        {
            if (index < 0 || index >= UldProduct.Pictures.Count) { throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException()); }

            return UldProduct.Pictures[index].Size;
        }

        IReadOnlyIndexProperty<int, int> IProductDisp6.PictureSize => PictureSize;
        IReadOnlyIndexProperty<int, int> IProductDisp5.PictureSize => PictureSize;
        IReadOnlyIndexProperty<int, int> IProductDisp4.PictureSize => PictureSize;
        IReadOnlyIndexProperty<int, int> IProductDisp3.PictureSize => PictureSize;
        IReadOnlyIndexProperty<int, int> IProductDisp2.PictureSize => PictureSize;
        IReadOnlyIndexProperty<int, int> IProductDisp.PictureSize => PictureSize;

        [CustomCoreMember(UlmCoreMember.ProductFooter_PictureSize)]
        [SuppressMessage("Design", "CA1043:Verwenden Sie Integer- oder String-Indizes bei Indexeigenschaften.", Justification = "Needed because of legacy interfaces")]
        public IReadOnlyIndexProperty<int, int> PictureSize { get; private set; }

        public int NrPictures => UldProduct.Pictures.Count;

        /// <summary>
        /// Asks the file helper first whether the argument is a URL; if it is, the resolved URL is
        /// downloaded. Otherwise the argument is treated as a local path and must exist. The bytes
        /// go into a new UldPicture appended at the end of the list.
        /// </summary>
        [ComAlias("BOOL64")]
        public void AddPicture(string bstrURL, int bLoadImmediate)
        {
            byte[] data;
            string pictureUrl;
            if (!_fileHelper.TryGetUrl(bstrURL, out pictureUrl))
            {
                if (!File.Exists(bstrURL))
                {
                    throw new WrappedCOMException("File cannot be found", new ArgumentException());
                }

                data = File.ReadAllBytes(bstrURL);
            }
            else
            {
                data = _downloader.Download(pictureUrl);
            }

            var picture = new UldPicture()
            {
                PictureData = new BinaryDataContainer(data)
            };

            UldProduct.Pictures.Add(picture);        
        }

        /// <summary>
        /// Removing a picture moves the following pictures down by one index.
        /// </summary>
        [ComAlias("BOOL64")]
        public void RemovePicture(int index)
        {
            if (index < 0 || index >= UldProduct.Pictures.Count) { throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException()); }

            UldProduct.Pictures.RemoveAt(index);
        }

        /// <summary>
        /// The index is checked before the filename; writing the file is delegated to the picture's
        /// ExportPicture.
        /// </summary>
        [ComAlias("BOOL64")]
        public void SavePicture(int index, string bstrFilename)
        {
            if (index < 0 || index >= UldProduct.Pictures.Count) { throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException()); }
            if (bstrFilename == null) { throw new WrappedCOMException("The filename may not be NULL", new ArgumentException()); }

            UldProduct.Pictures[index].ExportPicture(bstrFilename);
        }

        /// <summary>
        /// Passed straight through to the model.
        /// </summary>
        public int Language { get => UldProduct.Language; set => UldProduct.Language = value; }

        public int Country { get => UldProduct.Country; set => UldProduct.Country = value; }
        /// <summary>
        /// Reads the article number for one language id through the ArticleNo index property.
        /// </summary>
        [CustomCoreMember(UlmCoreMember.EULumDat_ArticleNo)]
        public string get_ArticleNo(short langid) => ArticleNo[langid];

        [ComAlias("BOOL64")]
        public void set_ArticleNo(short langid, string pVal) => ArticleNo[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        [CustomCoreMember(UlmCoreMember.EULumDat_ArticleNo)]
        public IIndexProperty<short, string> ArticleNo { get; private set; }

        [ComAlias("BOOL64")]
        [CustomCoreMember(UlmCoreMember.EULumDat_ArticleName)]
        public string get_ArticleName(short langid) => ArticleName[langid];

        [ComAlias("BOOL64")]
        public void set_ArticleName(short langid, string pVal) => ArticleName[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        [CustomCoreMember(UlmCoreMember.EULumDat_ArticleName)]
        public IIndexProperty<short, string> ArticleName { get; private set; }

        /// <summary>
        /// Checks in order: the file must exist; text content recognised by IsLumFile is parsed by
        /// the creator into the existing model; otherwise a file the model reports as readable is
        /// loaded directly; anything else is rejected.
        /// </summary>
        [ComAlias("BOOL64")]
        public void LoadFile(string bstrFilename)
        {
            if (!File.Exists(bstrFilename))
            {
                throw new WrappedCOMException("File does not exist", new FileNotFoundException());
            }

            if (IsLumFile(bstrFilename))
            {
                if (!_uldCreator.TryEnrichProduct(UldProduct, bstrFilename))
                {
                    throw new WrappedCOMException("Photometry is not parsable");
                }
            }
            else if (UldProduct.IsFileReadable(bstrFilename))
            {
                UldProduct.LoadFile(bstrFilename);
            }
            else
            {
                throw new WrappedCOMException("Unknown file type");
            }

            // Takes the first data item's first light-emitting object, falling back to its first
            // emergency object; when no data items or objects exist the chain yields null and
            // EtaBelow keeps its value.
            var etaBelow = UldProduct.DataItems.FirstOrDefault()?.LightEmittingObjs.FirstOrDefault()?.PhotometricObject ??
                           UldProduct.DataItems.FirstOrDefault()?.EmergencyLightEmittingObjs.FirstOrDefault()?.PhotometricObject;

            if (etaBelow != null)
            {
                EtaBelow = etaBelow.EtaBelow;
            }

            // Reloading realigns the data item wrappers and NrDataItems with what was just loaded.
            _dataItemCache.Reload(UldProduct.DataItems);
        }

        /// <summary>
        /// Reads the whole file as text and returns true if it contains both the XML declaration
        /// and the UnifiedLuminaireData element marker, or if the file helper recognises a file
        /// type. Any exception during this check yields false, which sends LoadFile on to the
        /// IsFileReadable branch.
        /// </summary>
        private bool IsLumFile(string bstrFilename)
        {
            try
            {
                var textContent = File.ReadAllText(bstrFilename);

                if (textContent.Contains("<?xml version") && textContent.Contains("<UnifiedLuminaireData"))
                {
                    return true;
                }

                if (_fileHelper.GetFileType(bstrFilename) != FileType.None)
                {
                    return true;
                }
            }
            catch
            {
                //ignored
            }

            return false;
        }

        /// <summary>
        /// Requires a non-null Product argument. Its model is copied before this model is disposed,
        /// and the copy is serialised with SaveToArray and loaded back into this product's own
        /// model, so this wrapper keeps its model instance; the cache is reloaded afterwards.
        /// </summary>
        public void Copy(object pOther)
        {
            if (pOther == null) { throw new WrappedCOMException("pOther may not be null", new ArgumentNullException()); }
            var otherProduct = pOther as Product;
            if (!(pOther is Product)) { throw new WrappedCOMException("pOther is not of type Product", new ArgumentException()); }

            var clone = otherProduct.UldProduct.Copy();
            UldProduct.Dispose();

            if (clone == null) { throw new WrappedCOMException("Clone is null"); }

            UldProduct.LoadFile(clone.SaveToArray());
            _dataItemCache.Reload(UldProduct.DataItems);
        }

        /// <summary>
        /// Returns an empty string when the language has no texts. Otherwise it joins manufacturer,
        /// article number and article name with single spaces; for example "M", "A1" and "Lamp"
        /// give "M A1 Lamp".
        /// </summary>
        public string FormatIDString(short langid)
        {
            if (!UldProduct.Texts.ContainsKey(langid))
            {
                return string.Empty;
            }

            var description = UldProduct.Texts[langid];
            return $"{UldProduct.Manufacturer} {description.ArticleNo} {description.ArticleName}";
        }
        [CustomCoreMember(UlmCoreMember.EULumDat_ExtraRef)]
        public string get_ExtraRef(short langid) => ExtraRef[langid];

        /// <summary>
        /// Rejects null with a wrapped ArgumentNullException, like the other language-indexed
        /// setters.
        /// </summary>
        public void set_ExtraRef(short langid, string pVal) => ExtraRef[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        [CustomCoreMember(UlmCoreMember.EULumDat_ExtraRef)]
        public IIndexProperty<short, string> ExtraRef { get; private set; }

        public object ExportXML(object pXMLDoc, object pNodeParent) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        public void ImportXML(object pNode) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        /// <summary>
        /// Maps the model's bool onto 1 and 0; on write, any nonzero value means true.
        /// </summary>
        public int SavePictures { get => UldProduct.SavePictures ? 1 : 0; set => UldProduct.SavePictures = value != 0; }

        [ComAlias("BOOL64")]
        public void SaveXMLFile(string bstrFilename)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        [ComAlias("BOOL64")]
        public void LoadXMLFile(string bstrFilename)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// Serialises the model into a byte array returned as an object; LoadFromSafearray reads
        /// that form back.
        /// </summary>
        [ComAlias("BOOL64")]
        public object SaveSafeArray()
        {
            return UldProduct.SaveToArray();
        }

        [ComAlias("BOOL64")]
        public void LoadXSLPackage(string bstrFilename)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        [ComAlias("BOOL64")]
        public void SaveXSLPackage(string bstrFilename)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// Returns 0 unconditionally.
        /// </summary>
        [ComAlias("BOOL64")]
        public int HasXSLPackage() => 0;

        [ComAlias("BOOL64")]
        public byte[] get_UserPicture(int index)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        [CustomCoreMember(UlmCoreMember.ProductFooter_UserPicture)]
        [SuppressMessage("Design", "CA1043:Verwenden Sie Integer- oder String-Indizes bei Indexeigenschaften.", Justification = "Needed because of legacy interfaces")]
        public IReadOnlyIndexProperty<int, byte[]> UserPicture { get; private set; }

        public int NrUserPictures
        {
            get => throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        [ComAlias("BOOL64")]
        public void AddUserPicture(string bstrURL)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        [ComAlias("BOOL64")]
        public void RemoveUserPicture(int index)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// Manufacturer plus ArticleId as eight uppercase hexadecimal digits; for example ArticleId
        /// 255 gives "M 000000FF" and -1 gives "M FFFFFFFF".
        /// </summary>
        [ComAlias("BOOL64")]
        public string UniqueID => $"{UldProduct.Manufacturer} {UldProduct.ArticleId:X8}";

        [ComAlias("BOOL64")]
        [CustomCoreMember(UlmCoreMember.EULumDat_AdvertisementText)]
        public string get_AdvertisementText(short langid) => AdvertisementText[langid];

        [ComAlias("BOOL64")]
        public void set_AdvertisementText(short langid, string pVal) => AdvertisementText[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        [CustomCoreMember(UlmCoreMember.EULumDat_AdvertisementText)]
        public IIndexProperty<short, string> AdvertisementText { get; private set; }

        [ComAlias("BOOL64")]
        public double GrossPrice
        {
            get => UldProduct.GrossPrice;
            set => UldProduct.GrossPrice = value;
        }

        /// <summary>
        /// The setter accepts only strings exactly three characters long; what those characters are
        /// is not checked.
        /// </summary>
        [ComAlias("BOOL64")]
        public string Currency
        {
            get => UldProduct.Currency;
            set
            {
                if (value.Length != 3)
                {
                    throw new WrappedCOMException("Value most contain three letters", new ArgumentException(nameof(value)));
                }

                UldProduct.Currency = value;
            }
        }

        /// <summary>
        /// Same lookup as get_DefaultDistance: 0 for a mounting type with no entry, and a read
        /// never adds one.
        /// </summary>
        [ComAlias("BOOL64")]
        public double get_DefaultMountingHeight(int lMountingType)
        {
            var mountingType = (UldMountingTypes)lMountingType;

            return UldProduct.DefaultMountingParams.ContainsKey(mountingType) 
                ? UldProduct.DefaultMountingParams[mountingType].DefaultMountingHeight 
                : 0d;
        }

        /// <summary>
        /// Creates the container for the mounting type on first write, then stores the height in
        /// it.
        /// </summary>
        [ComAlias("BOOL64")]
        public void set_DefaultMountingHeight(int lMountingType, double pVal)
        {
            var mountingType = (UldMountingTypes)lMountingType;

            if (!UldProduct.DefaultMountingParams.ContainsKey(mountingType))
            {
                UldProduct.DefaultMountingParams.Add(mountingType, new MountingParameterContainer());
            }

            UldProduct.DefaultMountingParams[mountingType].DefaultMountingHeight = pVal;
        }
        [CustomCoreMember(UlmCoreMember.ProductFooter_DefaultMountingHeight)]
        public IIndexProperty<int, double> DefaultMountingHeight { get; private set; }

        [ComAlias("BOOL64")]
        public string get_UserPictureURL(int index)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        [CustomCoreMember(UlmCoreMember.ProductFooter_UserPictureURL)]
        [SuppressMessage("Design", "CA1043:Verwenden Sie Integer- oder String-Indizes bei Indexeigenschaften.", Justification = "Needed because of legacy interfaces")]
        public IReadOnlyIndexProperty<int, string> UserPictureURL { get; private set; }

        [ComAlias("BOOL64")]
        public int get_UserPictureSize(int index)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        IReadOnlyIndexProperty<int, int> IProductDisp6.UserPictureSize => UserPictureSize;
        IReadOnlyIndexProperty<int, int> IProductDisp5.UserPictureSize => UserPictureSize;
        IReadOnlyIndexProperty<int, int> IProductDisp4.UserPictureSize => UserPictureSize;
        IReadOnlyIndexProperty<int, int> IProductDisp3.UserPictureSize => UserPictureSize;
        IReadOnlyIndexProperty<int, int> IProductDisp2.UserPictureSize => UserPictureSize;

        [CustomCoreMember(UlmCoreMember.ProductFooter_UserPictureSize)]
        [SuppressMessage("Design", "CA1043:Verwenden Sie Integer- oder String-Indizes bei Indexeigenschaften.", Justification = "Needed because of legacy interfaces")]
        public IReadOnlyIndexProperty<int, int> UserPictureSize { get; private set; }

        [ComAlias("BOOL64")]
        public void AddUserPictureIndexed(int index, string bstrURL)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// All three strings must be non-empty. The named property and its language container are
        /// created when missing, and an existing display name and value are overwritten.
        /// </summary>
        [ComAlias("BOOL64")]
        public void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue)
        {
            if (string.IsNullOrEmpty(bstrName) || string.IsNullOrEmpty(bstrDisplayName) || string.IsNullOrEmpty(bstrValue))
            {
                throw new WrappedCOMException("At least one argument is null or empty", new ArgumentException());
            }

            if (!UldProduct.UserProperties.ContainsKey(bstrName))
            {
                UldProduct.UserProperties.Add(bstrName, new UserProperty());
            }
            if (!UldProduct.UserProperties[bstrName].ContainsKey(langid))
            {
                UldProduct.UserProperties[bstrName].Add(langid, new UserPropertyContainer());
            }

            UldProduct.UserProperties[bstrName][langid].DisplayName = bstrDisplayName;
            UldProduct.UserProperties[bstrName][langid].Value = bstrValue;
        }

        /// <summary>
        /// Language id -1 removes the whole property for every language; any other id removes only
        /// that language. An unknown name or language returns without error, and removing the last
        /// language leaves an empty property entry.
        /// </summary>
        [ComAlias("BOOL64")]
        public void RemoveUserProperty(string bstrName, short langid)
        {
            if (string.IsNullOrEmpty(bstrName))
            {
                throw new WrappedCOMException("At least one argument is null or empty", new ArgumentException());
            }

            if (!UldProduct.UserProperties.ContainsKey(bstrName))
            {
                return;
            }

            if (langid != -1 && !UldProduct.UserProperties[bstrName].ContainsKey(langid))
            {
                return;
            }

            if (langid == -1)
            {
                UldProduct.UserProperties.Remove(bstrName);
            }
            else
            {
                UldProduct.UserProperties[bstrName].Remove(langid);
            }
        }

        /// <summary>
        /// Both outputs are set to empty strings first, so a missing property or language returns
        /// empty values. The language lookup goes through TryGetContainerOrFallback, which may
        /// return a container for another language.
        /// </summary>
        [ComAlias("BOOL64")]
        public void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue)
        {
            pDisplayName = string.Empty;
            pValue = string.Empty;

            if (string.IsNullOrEmpty(bstrName))
            {
                throw new WrappedCOMException("At least one argument is null or empty", new ArgumentException());
            }

            if (!UldProduct.UserProperties.ContainsKey(bstrName))
            {
                return;
            }

            if (!UldProduct.UserProperties[bstrName].TryGetContainerOrFallback(langid, out var value))
            {
                return;
            }

            pDisplayName = value.DisplayName;
            pValue = value.Value;
        }

        /// <summary>
        /// Boxes each language key into an object array so COM callers receive a variant array; the
        /// order follows the dictionary's key enumeration.
        /// </summary>
        [ComAlias("BOOL64")]
        public object AvailableLanguages => UldProduct.Texts.Keys.Cast<object>().ToArray();

        /// <summary>
        /// Reads the version through the IUldItem interface and converts it with ToInt32.
        /// </summary>
        [ComAlias("BOOL64")]
        public int ULDVersion => ((IUldItem)UldProduct).Version.ToInt32();

        #endregion

        #region IRalnerenLuminaireData8 Members
        /// <summary>
        /// Loads the M4D file and assigns each model to every data item whose non-blank M3DName
        /// equals the model's Name. A file with exactly one model is assigned to every data item
        /// whatever the names, and when several models match one item the last one wins.
        /// </summary>
        [ComAlias("BOOL64")]
        public void LoadModel3D(string bstrFilename)
        {
            var m4dFile = new M4dDescr();
            m4dFile.LoadFile(bstrFilename);

            var singleModel = m4dFile.DataItems.Count == 1;
            foreach (var model in m4dFile.DataItems)
            {
                var name = model.Name;
                foreach (var dataItem in UldProduct.DataItems)
                {
                    var m3DName = dataItem.M3DName;

                    if (singleModel || (!string.IsNullOrWhiteSpace(m3DName) && m3DName == name))
                    {
                        dataItem.Model3D = model;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new M4D file from the data items that have a model, and skips those that don't.
        /// The M3DName and OriginalFilename attributes are written into the model objects
        /// themselves, so they stay set on each data item's Model3D after saving.
        /// </summary>
        [ComAlias("BOOL64")]
        public void SaveModel3D(string bstrFilename)
        {
            var m4dFile = new M4dDescr();
            m4dFile.CreateNewM4D();

            foreach (var dataItem in UldProduct.DataItems)
            {
                if (dataItem.Model3D == null) continue;
                dataItem.Model3D.Attributes["M3DName"] = dataItem.M3DName;
                var originalFileName = dataItem.Model3D.FileName ?? string.Empty;
                dataItem.Model3D.Attributes["OriginalFilename"] = originalFileName;
                m4dFile.DataItems.Add(dataItem.Model3D);
            }

            m4dFile.SaveFile(bstrFilename);
        }

        /// <summary>
        /// Returns 1 as soon as any data item has a model, and 0 when none does or when there are
        /// no data items.
        /// </summary>
        [ComAlias("BOOL64")]
        public int HasModel3D()
        {
            foreach (var dataItem in UldProduct.DataItems)
            {
                if (dataItem.Model3D != null)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Chooses a picture with the same first-within-49 rule as get_PictureFromSize, decodes it
        /// with ImageSharp and re-encodes it into the format mapped from PictureFormat. The image
        /// and the stream are disposed by the using blocks.
        /// </summary>
        [ComAlias("BOOL64")]
        public object GetPictureFromSizeAsSafearray(PictureFormat format, int ulSize)
        {
            if (ulSize < 50 || ulSize > 1024) { throw new WrappedCOMException("Size must lie between 50 and 1024", new ArgumentException()); }

            foreach (var item in UldProduct.Pictures)
            {
                var difference = Math.Abs(ulSize - item.Size);
                if (difference >= 0 && difference < 50)
                {
                    using (var picture = Image.Load(item.PictureData.Data))
                    {
                        using (var m = new MemoryStream())
                        {
                            picture.Save(m, format.ToImageFormat());
                            return m.ToArray();
                        }
                    }
                }
            }
            throw new WrappedCOMException("File with the given size could not be found", new ArgumentException());
        }

        /// <summary>
        /// Same bounds check as get_Picture, then decodes the stored bytes and re-encodes them in
        /// the requested format.
        /// </summary>
        [ComAlias("BOOL64")]
        public object GetPictureAsSafearray(PictureFormat format, int index)
        {
            if (index < 0 || index >= UldProduct.Pictures.Count) { throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException()); }

            using (var picture = Image.Load(UldProduct.Pictures[index].PictureData.Data))
            {
                using (var m = new MemoryStream())
                {
                    picture.Save(m, format.ToImageFormat());
                    return m.ToArray();
                }
            }
        }

        [ComAlias("BOOL64")]
        public object GetUserPictureAsSafearray(PictureFormat format, int index)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// The int overloads convert the format code with ToEnum and forward to the PictureFormat
        /// overloads.
        /// </summary>
        [ComAlias("BOOL64")]
        public object GetPictureFromSizeAsSafearray(int format, int ulSize)
        {
            return GetPictureFromSizeAsSafearray(format.ToEnum<PictureFormat, int>(), ulSize);
        }

        [ComAlias("BOOL64")]
        public object GetPictureAsSafearray(int format, int index)
        {
            return GetPictureAsSafearray(format.ToEnum<PictureFormat, int>(), index);
        }

        [ComAlias("BOOL64")]
        public object GetUserPictureAsSafearray(int format, int index)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        /// <summary>
        /// The ref overload only forwards the value; the caller's variable is not changed.
        /// </summary>
        public void LoadFromSafearray(ref object pVar)
        {
            LoadFromSafearray(pVar);
        }

        /// <summary>
        /// The argument must be a byte array, as produced by SaveSafeArray, and any other type
        /// fails the cast. EtaBelow is then refreshed and the cache reloaded in the same way as in
        /// LoadFile.
        /// </summary>
        [ComAlias("BOOL64")]
        public void LoadFromSafearray(object pVar)
        {
            if (pVar == null)
            {
                throw new WrappedCOMException("pVar is NULL", new ArgumentNullException(nameof(pVar)));
            }

            UldProduct.LoadFile((byte[])pVar);

            var etaBelow = UldProduct.DataItems.FirstOrDefault()?.LightEmittingObjs.FirstOrDefault()?.PhotometricObject ??
                           UldProduct.DataItems.FirstOrDefault()?.EmergencyLightEmittingObjs.FirstOrDefault()?.PhotometricObject;

            if (etaBelow != null)
            {
                EtaBelow = etaBelow.EtaBelow;
            }

            _dataItemCache.Reload(UldProduct.DataItems);
        }

        public void LoadModel3DFromSafearray(ref object pVar)
        {
            LoadModel3DFromSafearray(pVar);
        }

        /// <summary>
        /// Unlike LoadModel3D, this matches models on their M3DName attribute, the one SaveModel3D
        /// writes, and passes each match to the enricher instead of assigning it directly; a single
        /// model still goes to every data item.
        /// </summary>
        [ComAlias("BOOL64")]
        public void LoadModel3DFromSafearray(object pVar)
        {
            if (pVar is null)
            {
                throw new WrappedCOMException("pVar is NULL", new ArgumentNullException(nameof(pVar)));
            }

            var m4dFile = new M4dDescr();
            m4dFile.LoadFile((byte[])pVar);

            var singleModel = m4dFile.DataItems.Count == 1;
            foreach (var model in m4dFile.DataItems)
            {
                var name = model.Attributes["M3DName"];
                foreach (var dataItem in UldProduct.DataItems)
                {
                    var m3DName = dataItem.M3DName;

                    if (singleModel || (!string.IsNullOrWhiteSpace(m3DName) && m3DName == name))
                    {
                        _uldObjectEnricher.Enrich(dataItem, model);
                    }
                }
            }
        }

        public void AddPictureFromSafearray(ref object pVar)
        {
            AddPictureFromSafearray(pVar);
        }

        /// <summary>
        /// Casts the argument to a byte array, builds the picture from it and appends it to the end
        /// of the picture list.
        /// </summary>
        [ComAlias("BOOL64")]
        public void AddPictureFromSafearray(object pVar)
        {
            var picture = new UldPicture((byte[])pVar);
            UldProduct.Pictures.Add(picture);
        }

        public void AddUserPictureFromSafearray(ref object pVar)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        [ComAlias("BOOL64")]
        public void AddUserPictureFromSafearray(object pVar)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }
        #endregion

        #region IRalnerenLuminaireData10 Members

        /// <summary>
        /// The typed interface views cast the object-typed FilterController property to
        /// FilterController.
        /// </summary>
        FilterController IProduct7.FilterController
        {
            get => (FilterController)FilterController;
            set => FilterController = value;
        }

        FilterController IProduct6.FilterController
        {
            get => (FilterController)FilterController;
            set => FilterController = value;
        }

        /// <summary>
        /// The getter creates and caches the wrapper on first access when the model has a
        /// controller, and returns null while it has none. The setter casts its argument to
        /// FilterController, so another type throws, and stores that controller's
        /// UldFilterController in the model.
        /// </summary>
        [ComAlias("BOOL64")]
        public object FilterController
        {
            get => _filterController ??
                   (_filterController = UldProduct.FilterController == null ? null : new FilterControllerClass(UldProduct.FilterController, this));
            set
            {
                _filterController = (FilterController) value;
                UldProduct.FilterController = ((FilterController) value).UldFilterController;
            }
        }
        /// <summary>
        /// Read-only here: reports 1 or 0 from the model's flag, which SetAdvancedJointMode can
        /// only switch on.
        /// </summary>
        [CustomCoreMember(UlmCoreMember.ProductFooter_UseAdvancedJointMode)]
        public int UseAdvancedJointMode
        {
            get => UldProduct.UseAdvancedJointMode ? 1 : 0;
        }

        /// <summary>
        /// Also called from AddDataItem when an added item has nested items or a nonzero joint
        /// mode.
        /// </summary>
        [return: ComAlias("BOOL64")]
        public void SetAdvancedJointMode()
        {
            UldProduct.UseAdvancedJointMode = true;
        }
        #endregion

        #region IRalnerenLuminaireData13 Members

        /// <summary>
        /// Writes pass through RemoveInvalidUldChars, like the other stored strings.
        /// </summary>
        [CustomCoreMember(UlmCoreMember.ProductFooter_GlobalId)]
        public string GlobalId { get => UldProduct.GlobalId;
            set => UldProduct.GlobalId = value.RemoveInvalidUldChars();
        }
        #endregion
    }
}
