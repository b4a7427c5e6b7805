/*
 * Declares a COM interface, bound by its GUID, for reading and editing a product record held by a
 * native object. It covers per-language texts, mounting defaults, data items, pictures, user
 * properties, and loading and saving to files, XML and 3D models. Because the type is ComImport
 * with an IUnknown-only layout, each call reaches native code through the vtable slot at the
 * member's position, so declaration order is the binary contract. Members redeclared with new get
 * slots in this interface's own layout, because a ComImport interface takes no slots from the
 * interfaces it inherits.
 */
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// No member uses PreserveSig, so the runtime treats each native method as returning an
    /// HRESULT. A failing HRESULT becomes an exception, and the C# return value maps to a final out
    /// parameter.
    /// </summary>
    [ComVisible(false), ComImport, Guid("B24A0C35-9E35-4681-B0DE-74265CE1AF96"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductDisp4 : IProductDisp3, IProductDisp2, IProductDisp
    {
        new string Manufacturer { get; set; }
        /// <summary>
        /// Texts are read and written per language through a short langid, and each string crosses
        /// as a BSTR, the default for strings on a COM interface.
        /// </summary>
        string get_OrderNo(short langid);
        void set_OrderNo(short langid, string pVal);
        /// <summary>
        /// Declared after its get_ and set_ pair, this property takes the next slot in the layout
        /// like any other member.
        /// </summary>
        IIndexProperty<short, string> OrderNo { get; }

        new int Type { get; set; }
        string get_Assortment(short langid);
        void set_Assortment(short langid, string pVal);
        IIndexProperty<short, string> Assortment { get; }

        string get_Family(short langid);
        void set_Family(short langid, string pVal);
        IIndexProperty<short, string> Family { get; }

        new int ArticleID { get; set; }
        string get_Description(short langid);
        void set_Description(short langid, string pVal);
        IIndexProperty<short, string> Description { get; }

        new int TimeStamp { get; set; }

        new int MountingType { get; set; }
        new int ReferencePlane { get; set; }
        /// <summary>
        /// Default distance is keyed by an int rather than a language id and carries a double.
        /// </summary>
        double get_DefaultDistance(int lMountingType);
        void set_DefaultDistance(int lMountingType, double pVal);
        IIndexProperty<int, double> DefaultDistance { get; }

        /// <summary>
        /// Data items are read by index, while adding and removing go through separate methods;
        /// NrDataItems reports the count.
        /// </summary>
        object get_DataItem(int index);
        IReadOnlyIndexProperty<int, object> DataItem { get; }
        new int NrDataItems { get; }
        new void AddDataItem(object pNewItem);
        new void RemoveDataItem(int index);

        object get_UserDataItem(int index);
        IReadOnlyIndexProperty<int, object> UserDataItem { get; }

        new int NrUserDataItems { get; }
        new void AddUserDataItem(object pNewItem);
        new void RemoveUserDataItem(int index);

        /// <summary>
        /// A byte[] return with no MarshalAs on a COM interface is marshaled as a SAFEARRAY of
        /// bytes and arrives as a managed byte[].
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
        /// The load flag is an int, not a bool, so a four-byte value crosses to native code.
        /// </summary>
        void AddPicture(string bstrURL, int bLoadImmediate);
        void RemovePicture(int index);
        void SavePicture(int index, string bstrFilename);
        new int Language { get; set; }
        new int Country { get; set; }
        string get_ArticleNo(short langid);
        void set_ArticleNo(short langid, string pVal);
        IIndexProperty<short, string> ArticleNo { get; }

        string get_ArticleName(short langid);
        void set_ArticleName(short langid, string pVal);
        IIndexProperty<short, string> ArticleName { get; }

        void LoadFile(string bstrFilename);
        /// <summary>
        /// UnmanagedType.Interface on an object parameter passes an IUnknown pointer, so any COM
        /// object can be handed to Copy.
        /// </summary>
        void Copy([MarshalAs(UnmanagedType.Interface)] object pOther);
        string FormatIDString(short langid);
        string get_ExtraRef(short langid);
        void set_ExtraRef(short langid, string pVal);
        IIndexProperty<short, string> ExtraRef { get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        object ExportXML(
            [In, MarshalAs(UnmanagedType.Interface)] object pXMLDoc,
            [In, MarshalAs(UnmanagedType.Interface)] object pNodeParent);

        void ImportXML([In, MarshalAs(UnmanagedType.Interface)] object pNode);
        int SavePictures { get; set; }
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);

        /// <summary>
        /// UnmanagedType.Struct on an object return means the native method fills a VARIANT, which
        /// the marshaler converts to the matching managed object.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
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
        /// <summary>
        /// Both out strings come back as BSTRs that the marshaler converts to managed strings and
        /// frees.
        /// </summary>
        void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);

        object AvailableLanguages { [return: MarshalAs(UnmanagedType.Struct)] get; }

        int ULDVersion { get; }
        new void LoadModel3D(string bstrFilename);
        new void SaveModel3D(string bstrFilename);
        new int HasModel3D();

        /// <summary>
        /// These three getters take a format code plus a size or index and return a VARIANT as
        /// object, unlike the byte[] getters above.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetPictureFromSizeAsSafearray(int format, int ulSize);

        [return: MarshalAs(UnmanagedType.Struct)]
        object GetPictureAsSafearray(int format, int index);

        [return: MarshalAs(UnmanagedType.Struct)]
        object GetUserPictureAsSafearray(int format, int index);
    }
}
