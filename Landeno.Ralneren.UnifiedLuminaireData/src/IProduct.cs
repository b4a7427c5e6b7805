/*
 * Declares four successive product contracts, each inheriting the last and restating every member
 * of its base before adding new ones. Many text fields are localized: each is reachable through a
 * get_/set_ pair taking a short langid and through an IIndexProperty<short, string> of the same
 * name. Data items, user data items, pictures and user pictures are held as indexed collections,
 * each with a count, an add and a remove-by-index. Whole-product persistence goes through files,
 * XML nodes, XSL packages and safe arrays, and from the third interface on through 3D model files.
 */
using System;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Root product contract. Any object implementing IProduct2, IProduct3 or IProduct4 can be used
    /// wherever IProduct is expected.
    /// </summary>
    public interface IProduct
    {
        string Manufacturer { get; set; }
        /// <summary>
        /// OrderNo shows the shape used for each localized string here. The language key is a
        /// short, and both the method pair and the indexer property take it, so a caller may use
        /// either form.
        /// </summary>
        string get_OrderNo(short langid);
        void set_OrderNo(short langid, string pVal);
        IIndexProperty<short, string> OrderNo { get; }
        int Type { get; set; }
        string get_Assortment(short langid);
        void set_Assortment(short langid, string pVal);
        IIndexProperty<short, string> Assortment { get; }
        string get_Family(short langid);
        void set_Family(short langid, string pVal);
        IIndexProperty<short, string> Family { get; }
        int ArticleID { get; set; }
        string get_Description(short langid);
        void set_Description(short langid, string pVal);
        IIndexProperty<short, string> Description { get; }
        /// <summary>
        /// TimeStamp is an int, not a DateTime, so any conversion to a date is left to callers and
        /// implementers.
        /// </summary>
        int TimeStamp { get; set; }
        int MountingType { get; set; }
        int ReferencePlane { get; set; }
        /// <summary>
        /// DefaultDistance is keyed by an int mounting type rather than a language, the same type
        /// as MountingType above. This lets one product carry a distance per mounting type.
        /// </summary>
        double get_DefaultDistance(int lMountingType);
        void set_DefaultDistance(int lMountingType, double pVal);
        IIndexProperty<int, double> DefaultDistance { get; }
        /// <summary>
        /// Data items are read by index through get_DataItem or the read-only DataItem property,
        /// and counted by NrDataItems. The interface sets no rule for how later indices shift after
        /// RemoveDataItem.
        /// </summary>
        IDataItem get_DataItem(int index);
        IReadOnlyIndexProperty<int, IDataItem> DataItem { get; }
        int NrDataItems { get; }
        void AddDataItem(IDataItem pNewItem);
        void RemoveDataItem(int index);
        /// <summary>
        /// User data items follow the same read, count, add and remove-by-index shape as data
        /// items, but typed as IUserDataItem.
        /// </summary>
        IUserDataItem get_UserDataItem(int index);
        IReadOnlyIndexProperty<int, IUserDataItem> UserDataItem { get; }
        int NrUserDataItems { get; }
        void AddUserDataItem(IUserDataItem pNewItem);
        void RemoveUserDataItem(int index);
        /// <summary>
        /// PictureFromSize takes a size argument, while Picture, PictureURL and PictureSize take an
        /// index, so a caller picks a picture either by size or by position.
        /// </summary>
        byte[] get_PictureFromSize(int ulSize);
        IReadOnlyIndexProperty<int, byte[]> PictureFromSize { get; }
        byte[] get_Picture(int index);
        IReadOnlyIndexProperty<int, byte[]> Picture { get; }
        string get_PictureURL(int index);
        IReadOnlyIndexProperty<int, string> PictureURL { get; }
        int get_PictureSize(int index);
        IReadOnlyIndexProperty<int, int> PictureSize { get; }
        int NrPictures { get; }
        /// <summary>
        /// bLoadImmediate is typed int, not bool, so its meaning is a convention between caller and
        /// implementation.
        /// </summary>
        void AddPicture(string bstrURL, int bLoadImmediate);
        void RemovePicture(int index);
        void SavePicture(int index, string bstrFilename);
        /// <summary>
        /// Language is an int, while every localized accessor takes a short langid. A value stored
        /// here must fit in a short before it can be passed to them.
        /// </summary>
        int Language { get; set; }
        int Country { get; set; }
        string get_ArticleNo(short langid);
        void set_ArticleNo(short langid, string pVal);
        IIndexProperty<short, string> ArticleNo { get; }
        string get_ArticleName(short langid);
        void set_ArticleName(short langid, string pVal);
        IIndexProperty<short, string> ArticleName { get; }
        void LoadFile(string bstrFilename);
        /// <summary>
        /// Copy takes its source as object, so nothing at compile time restricts what may be
        /// passed.
        /// </summary>
        void Copy(object pOther);
        /// <summary>
        /// FormatIDString takes a langid, so the string it returns can vary by language.
        /// </summary>
        string FormatIDString(short langid);
        string get_ExtraRef(short langid);
        void set_ExtraRef(short langid, string pVal);
        IIndexProperty<short, string> ExtraRef { get; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        /// <summary>
        /// SavePictures is a settable int, separate from the SavePicture method that writes one
        /// picture to a file.
        /// </summary>
        int SavePictures { get; set; }
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        /// <summary>
        /// SaveSafeArray has no load counterpart in any of the product interfaces, unlike the
        /// photometric contract's LoadFromSafearray.
        /// </summary>
        object SaveSafeArray();
        /// <summary>
        /// XSL packages have load and save by file name, plus a HasXSLPackage query that returns
        /// int rather than bool.
        /// </summary>
        void LoadXSLPackage(string bstrFilename);
        void SaveXSLPackage(string bstrFilename);
        int HasXSLPackage();
        /// <summary>
        /// User pictures are added by URL and read back as bytes, with a count and remove-by-index.
        /// Their URL and size accessors first appear in IProduct2.
        /// </summary>
        byte[] get_UserPicture(int index);
        IReadOnlyIndexProperty<int, byte[]> UserPicture { get; }
        int NrUserPictures { get; }
        void AddUserPicture(string bstrURL);
        void RemoveUserPicture(int index);
        /// <summary>
        /// UniqueID is get-only, so callers cannot assign it through this contract.
        /// </summary>
        string UniqueID { get; }
    }

    /// <summary>
    /// Extends IProduct with advertisement text, pricing, per-mounting-type heights, user-picture
    /// metadata, named user properties, and language and version queries.
    /// </summary>
    public interface IProduct2 : IProduct
    {
        string Manufacturer { get; set; }
        string get_OrderNo(short langid);
        void set_OrderNo(short langid, string pVal);
        IIndexProperty<short, string> OrderNo { get; }
        int Type { get; set; }
        string get_Assortment(short langid);
        void set_Assortment(short langid, string pVal);
        IIndexProperty<short, string> Assortment { get; }
        string get_Family(short langid);
        void set_Family(short langid, string pVal);
        IIndexProperty<short, string> Family { get; }
        int ArticleID { get; set; }
        string get_Description(short langid);
        void set_Description(short langid, string pVal);
        IIndexProperty<short, string> Description { get; }
        int TimeStamp { get; set; }
        int MountingType { get; set; }
        int ReferencePlane { get; set; }
        double get_DefaultDistance(int lMountingType);
        void set_DefaultDistance(int lMountingType, double pVal);
        IIndexProperty<int, double> DefaultDistance { get; }
        IDataItem get_DataItem(int index);
        IReadOnlyIndexProperty<int, IDataItem> DataItem { get; }
        int NrDataItems { get; }
        void AddDataItem(IDataItem pNewItem);
        void RemoveDataItem(int index);
        IUserDataItem get_UserDataItem(int index);
        IReadOnlyIndexProperty<int, IUserDataItem> UserDataItem { get; }
        int NrUserDataItems { get; }
        void AddUserDataItem(IUserDataItem pNewItem);
        void RemoveUserDataItem(int index);
        byte[] get_PictureFromSize(int ulSize);
        IReadOnlyIndexProperty<int, byte[]> PictureFromSize { get; }
        byte[] get_Picture(int index);
        IReadOnlyIndexProperty<int, byte[]> Picture { get; }
        string get_PictureURL(int index);
        IReadOnlyIndexProperty<int, string> PictureURL { get; }
        int get_PictureSize(int index);
        IReadOnlyIndexProperty<int, int> PictureSize { get; }
        int NrPictures { get; }
        void AddPicture(string bstrURL, int bLoadImmediate);
        void RemovePicture(int index);
        void SavePicture(int index, string bstrFilename);
        int Language { get; set; }
        int Country { get; set; }
        string get_ArticleNo(short langid);
        void set_ArticleNo(short langid, string pVal);
        IIndexProperty<short, string> ArticleNo { get; }
        string get_ArticleName(short langid);
        void set_ArticleName(short langid, string pVal);
        IIndexProperty<short, string> ArticleName { get; }
        void LoadFile(string bstrFilename);
        void Copy(object pOther);
        string FormatIDString(short langid);
        string get_ExtraRef(short langid);
        void set_ExtraRef(short langid, string pVal);
        IIndexProperty<short, string> ExtraRef { get; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        int SavePictures { get; set; }
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        object SaveSafeArray();
        void LoadXSLPackage(string bstrFilename);
        void SaveXSLPackage(string bstrFilename);
        int HasXSLPackage();
        byte[] get_UserPicture(int index);
        IReadOnlyIndexProperty<int, byte[]> UserPicture { get; }
        int NrUserPictures { get; }
        void AddUserPicture(string bstrURL);
        void RemoveUserPicture(int index);
        string UniqueID { get; }
        string get_AdvertisementText(short langid);
        void set_AdvertisementText(short langid, string pVal);
        IIndexProperty<short, string> AdvertisementText { get; }
        /// <summary>
        /// GrossPrice and Currency are separate settable values, and nothing ties the number to the
        /// currency string at this level.
        /// </summary>
        double GrossPrice { get; set; }
        string Currency { get; set; }
        /// <summary>
        /// DefaultMountingHeight mirrors DefaultDistance: it is keyed by an int mounting type and
        /// exposed both as a method pair and as an indexer property.
        /// </summary>
        double get_DefaultMountingHeight(int lMountingType);
        void set_DefaultMountingHeight(int lMountingType, double pVal);
        IIndexProperty<int, double> DefaultMountingHeight { get; }


        string get_UserPictureURL(int index);
        IReadOnlyIndexProperty<int, string> UserPictureURL { get; }

        int get_UserPictureSize(int index);
        IReadOnlyIndexProperty<int, int> UserPictureSize { get; }

        /// <summary>
        /// AddUserPictureIndexed takes an explicit index, unlike AddUserPicture, which takes only a
        /// URL. The interface does not say what happens to a picture already at that index.
        /// </summary>
        void AddUserPictureIndexed(int index, string bstrURL);

        /// <summary>
        /// User properties are addressed by the pair of name and langid, since RemoveUserProperty
        /// and GetUserProperty both take that pair. Each property holds a display name and a value.
        /// </summary>
        void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue);
        void RemoveUserProperty(string bstrName, short langid);
        /// <summary>
        /// Both strings come back through out parameters, so C# requires an implementation to
        /// assign each one before any normal return.
        /// </summary>
        void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);

        /// <summary>
        /// AvailableLanguages is typed object, so callers cast it to whatever collection the
        /// implementation returns. ULDVersion below is get-only.
        /// </summary>
        object AvailableLanguages { get; }
        int ULDVersion { get; }
    }

    /// <summary>
    /// Adds 3D model support: load from a file, save to a file, and a HasModel3D query that returns
    /// int.
    /// </summary>
    public interface IProduct3 : IProduct2
    {
        string Manufacturer { get; set; }
        string get_OrderNo(short langid);
        void set_OrderNo(short langid, string pVal);
        IIndexProperty<short, string> OrderNo { get; }
        int Type { get; set; }
        string get_Assortment(short langid);
        void set_Assortment(short langid, string pVal);
        IIndexProperty<short, string> Assortment { get; }
        string get_Family(short langid);
        void set_Family(short langid, string pVal);
        IIndexProperty<short, string> Family { get; }
        int ArticleID { get; set; }
        string get_Description(short langid);
        void set_Description(short langid, string pVal);
        IIndexProperty<short, string> Description { get; }
        int TimeStamp { get; set; }
        int MountingType { get; set; }
        int ReferencePlane { get; set; }
        double get_DefaultDistance(int lMountingType);
        void set_DefaultDistance(int lMountingType, double pVal);
        IIndexProperty<int, double> DefaultDistance { get; }
        IDataItem get_DataItem(int index);
        IReadOnlyIndexProperty<int, IDataItem> DataItem { get; }
        int NrDataItems { get; }
        void AddDataItem(IDataItem pNewItem);
        void RemoveDataItem(int index);
        IUserDataItem get_UserDataItem(int index);
        IReadOnlyIndexProperty<int, IUserDataItem> UserDataItem { get; }
        int NrUserDataItems { get; }
        void AddUserDataItem(IUserDataItem pNewItem);
        void RemoveUserDataItem(int index);
        byte[] get_PictureFromSize(int ulSize);
        IReadOnlyIndexProperty<int, byte[]> PictureFromSize { get; }
        byte[] get_Picture(int index);
        IReadOnlyIndexProperty<int, byte[]> Picture { get; }
        string get_PictureURL(int index);
        IReadOnlyIndexProperty<int, string> PictureURL { get; }
        int get_PictureSize(int index);
        IReadOnlyIndexProperty<int, int> PictureSize { get; }
        int NrPictures { get; }
        void AddPicture(string bstrURL, int bLoadImmediate);
        void RemovePicture(int index);
        void SavePicture(int index, string bstrFilename);
        int Language { get; set; }
        int Country { get; set; }
        string get_ArticleNo(short langid);
        void set_ArticleNo(short langid, string pVal);
        IIndexProperty<short, string> ArticleNo { get; }
        string get_ArticleName(short langid);
        void set_ArticleName(short langid, string pVal);
        IIndexProperty<short, string> ArticleName { get; }
        void LoadFile(string bstrFilename);
        void Copy(object pOther);
        string FormatIDString(short langid);
        string get_ExtraRef(short langid);
        void set_ExtraRef(short langid, string pVal);
        IIndexProperty<short, string> ExtraRef { get; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        int SavePictures { get; set; }
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        object SaveSafeArray();
        void LoadXSLPackage(string bstrFilename);
        void SaveXSLPackage(string bstrFilename);
        int HasXSLPackage();
        byte[] get_UserPicture(int index);
        IReadOnlyIndexProperty<int, byte[]> UserPicture { get; }
        int NrUserPictures { get; }
        void AddUserPicture(string bstrURL);
        void RemoveUserPicture(int index);
        string UniqueID { get; }
        string get_AdvertisementText(short langid);
        void set_AdvertisementText(short langid, string pVal);
        IIndexProperty<short, string> AdvertisementText { get; }
        double GrossPrice { get; set; }
        string Currency { get; set; }
        double get_DefaultMountingHeight(int lMountingType);
        void set_DefaultMountingHeight(int lMountingType, double pVal);
        IIndexProperty<int, double> DefaultMountingHeight { get; }


        string get_UserPictureURL(int index);
        IReadOnlyIndexProperty<int, string> UserPictureURL { get; }

        int get_UserPictureSize(int index);
        IReadOnlyIndexProperty<int, int> UserPictureSize { get; }

        void AddUserPictureIndexed(int index, string bstrURL);

        void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue);
        void RemoveUserProperty(string bstrName, short langid);
        void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);

        object AvailableLanguages { get; }
        int ULDVersion { get; }

        void LoadModel3D(string bstrFilename);
        void SaveModel3D(string bstrFilename);
        int HasModel3D();
    }

    /// <summary>
    /// Adds picture retrieval as safe arrays in a requested PictureFormat, for size-keyed pictures,
    /// indexed pictures and user pictures.
    /// </summary>
    public interface IProduct4 : IProduct3
    {
        string Manufacturer { get; set; }
        string get_OrderNo(short langid);
        void set_OrderNo(short langid, string pVal);
        IIndexProperty<short, string> OrderNo { get; }
        int Type { get; set; }
        string get_Assortment(short langid);
        void set_Assortment(short langid, string pVal);
        IIndexProperty<short, string> Assortment { get; }
        string get_Family(short langid);
        void set_Family(short langid, string pVal);
        IIndexProperty<short, string> Family { get; }
        int ArticleID { get; set; }
        string get_Description(short langid);
        void set_Description(short langid, string pVal);
        IIndexProperty<short, string> Description { get; }
        int TimeStamp { get; set; }
        int MountingType { get; set; }
        int ReferencePlane { get; set; }
        double get_DefaultDistance(int lMountingType);
        void set_DefaultDistance(int lMountingType, double pVal);
        IIndexProperty<int, double> DefaultDistance { get; }
        IDataItem get_DataItem(int index);
        IReadOnlyIndexProperty<int, IDataItem> DataItem { get; }
        int NrDataItems { get; }
        void AddDataItem(IDataItem pNewItem);
        void RemoveDataItem(int index);
        IUserDataItem get_UserDataItem(int index);
        IReadOnlyIndexProperty<int, IUserDataItem> UserDataItem { get; }
        int NrUserDataItems { get; }
        void AddUserDataItem(IUserDataItem pNewItem);
        void RemoveUserDataItem(int index);
        byte[] get_PictureFromSize(int ulSize);
        IReadOnlyIndexProperty<int, byte[]> PictureFromSize { get; }
        byte[] get_Picture(int index);
        IReadOnlyIndexProperty<int, byte[]> Picture { get; }
        string get_PictureURL(int index);
        IReadOnlyIndexProperty<int, string> PictureURL { get; }
        int get_PictureSize(int index);
        IReadOnlyIndexProperty<int, int> PictureSize { get; }
        int NrPictures { get; }
        void AddPicture(string bstrURL, int bLoadImmediate);
        void RemovePicture(int index);
        void SavePicture(int index, string bstrFilename);
        int Language { get; set; }
        int Country { get; set; }
        string get_ArticleNo(short langid);
        void set_ArticleNo(short langid, string pVal);
        IIndexProperty<short, string> ArticleNo { get; }
        string get_ArticleName(short langid);
        void set_ArticleName(short langid, string pVal);
        IIndexProperty<short, string> ArticleName { get; }
        void LoadFile(string bstrFilename);
        void Copy(object pOther);
        string FormatIDString(short langid);
        string get_ExtraRef(short langid);
        void set_ExtraRef(short langid, string pVal);
        IIndexProperty<short, string> ExtraRef { get; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        int SavePictures { get; set; }
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        object SaveSafeArray();
        void LoadXSLPackage(string bstrFilename);
        void SaveXSLPackage(string bstrFilename);
        int HasXSLPackage();
        byte[] get_UserPicture(int index);
        IReadOnlyIndexProperty<int, byte[]> UserPicture { get; }
        int NrUserPictures { get; }
        void AddUserPicture(string bstrURL);
        void RemoveUserPicture(int index);
        string UniqueID { get; }
        string get_AdvertisementText(short langid);
        void set_AdvertisementText(short langid, string pVal);
        IIndexProperty<short, string> AdvertisementText { get; }
        double GrossPrice { get; set; }
        string Currency { get; set; }
        double get_DefaultMountingHeight(int lMountingType);
        void set_DefaultMountingHeight(int lMountingType, double pVal);
        IIndexProperty<int, double> DefaultMountingHeight { get; }


        string get_UserPictureURL(int index);
        IReadOnlyIndexProperty<int, string> UserPictureURL { get; }

        int get_UserPictureSize(int index);
        IReadOnlyIndexProperty<int, int> UserPictureSize { get; }

        void AddUserPictureIndexed(int index, string bstrURL);

        void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue);
        void RemoveUserProperty(string bstrName, short langid);
        void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);

        object AvailableLanguages { get; }
        int ULDVersion { get; }

        void LoadModel3D(string bstrFilename);
        void SaveModel3D(string bstrFilename);
        int HasModel3D();

        /// <summary>
        /// The format here is the PictureFormat enum, so an int must be cast explicitly to reach
        /// it. The photometric interfaces take a plain int format instead.
        /// </summary>
        object GetPictureFromSizeAsSafearray(PictureFormat format, int ulSize);
        object GetPictureAsSafearray(PictureFormat format, int index);
        object GetUserPictureAsSafearray(PictureFormat format, int index);
    }
}
