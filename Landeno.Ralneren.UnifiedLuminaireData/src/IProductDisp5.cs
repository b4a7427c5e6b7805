/*
 * Declares the next COM interface version of the product record, bound by its own GUID. It repeats
 * every member of IProductDisp4 in the same order, each marked new, so those members fill the
 * first slots of its own layout. It then appends four overloaded pairs that load a product, a 3D
 * model, a picture or a user picture from a VARIANT. Because calls reach native code by slot
 * position, a member inserted or moved anywhere in the repeated block shifts every later slot and
 * sends calls to a different native method.
 */
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Casting a COM object to this interface makes the runtime query for this GUID; an object that
    /// does not implement it fails the cast with InvalidCastException.
    /// </summary>
    [ComVisible(false), ComImport, Guid("859D744C-0829-42DB-ADE5-6E60AC500A8E"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductDisp5 : IProductDisp4, IProductDisp3, IProductDisp2, IProductDisp
    {
        /// <summary>
        /// From here through GetUserPictureAsSafearray the members mirror IProductDisp4 one for
        /// one, so the leading slots of both interfaces have the same shape.
        /// </summary>
        new string Manufacturer { get; set; }
        new string get_OrderNo(short langid);
        new void set_OrderNo(short langid, string pVal);
        /// <summary>
        /// Redeclaring with new gives this interface its own OrderNo, so a reference typed as
        /// IProductDisp5 resolves OrderNo here rather than through IProductDisp4.
        /// </summary>
        new IIndexProperty<short, string> OrderNo { get; }

        new int Type { get; set; }
        new string get_Assortment(short langid);
        new void set_Assortment(short langid, string pVal);
        new IIndexProperty<short, string> Assortment { get; }

        new string get_Family(short langid);
        new void set_Family(short langid, string pVal);
        new IIndexProperty<short, string> Family { get; }

        new int ArticleID { get; set; }
        new string get_Description(short langid);
        new void set_Description(short langid, string pVal);
        new IIndexProperty<short, string> Description { get; }

        new int TimeStamp { get; set; }

        new int MountingType { get; set; }
        new int ReferencePlane { get; set; }
        new double get_DefaultDistance(int lMountingType);
        new void set_DefaultDistance(int lMountingType, double pVal);
        new IIndexProperty<int, double> DefaultDistance { get; }

        /// <summary>
        /// Data items and user data items cross as object with no MarshalAs, so they are marshaled
        /// as VARIANTs in both directions.
        /// </summary>
        new object get_DataItem(int index);
        new IReadOnlyIndexProperty<int, object> DataItem { get; }
        new int NrDataItems { get; }
        new void AddDataItem(object pNewItem);
        new void RemoveDataItem(int index);

        new object get_UserDataItem(int index);
        new IReadOnlyIndexProperty<int, object> UserDataItem { get; }

        new int NrUserDataItems { get; }
        new void AddUserDataItem(object pNewItem);
        new void RemoveUserDataItem(int index);

        new byte[] get_PictureFromSize(int ulSize);
        new IReadOnlyIndexProperty<int, byte[]> PictureFromSize { get; }

        new byte[] get_Picture(int index);
        new IReadOnlyIndexProperty<int, byte[]> Picture { get; }

        new string get_PictureURL(int index);
        new IReadOnlyIndexProperty<int, string> PictureURL { get; }

        new int get_PictureSize(int index);
        new IReadOnlyIndexProperty<int, int> PictureSize { get; }

        new int NrPictures { get; }
        new void AddPicture(string bstrURL, int bLoadImmediate);
        new void RemovePicture(int index);
        new void SavePicture(int index, string bstrFilename);
        new int Language { get; set; }
        new int Country { get; set; }
        new string get_ArticleNo(short langid);
        new void set_ArticleNo(short langid, string pVal);
        new IIndexProperty<short, string> ArticleNo { get; }

        new string get_ArticleName(short langid);
        new void set_ArticleName(short langid, string pVal);
        new IIndexProperty<short, string> ArticleName { get; }

        new void LoadFile(string bstrFilename);
        new void Copy([MarshalAs(UnmanagedType.Interface)] object pOther);
        new string FormatIDString(short langid);
        new string get_ExtraRef(short langid);
        new void set_ExtraRef(short langid, string pVal);
        new IIndexProperty<short, string> ExtraRef { get; }

        /// <summary>
        /// The marshaling attributes are repeated on the redeclared ExportXML because marshaling is
        /// read from this declaration, not from the hidden one in the base interface.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        new object ExportXML(
            [In, MarshalAs(UnmanagedType.Interface)] object pXMLDoc,
            [In, MarshalAs(UnmanagedType.Interface)] object pNodeParent);

        new void ImportXML([In, MarshalAs(UnmanagedType.Interface)] object pNode);
        new int SavePictures { get; set; }
        new void SaveXMLFile(string bstrFilename);
        new void LoadXMLFile(string bstrFilename);

        [return: MarshalAs(UnmanagedType.Struct)]
        new object SaveSafeArray();

        new void LoadXSLPackage(string bstrFilename);
        new void SaveXSLPackage(string bstrFilename);
        new int HasXSLPackage();
        new byte[] get_UserPicture(int index);
        new IReadOnlyIndexProperty<int, byte[]> UserPicture { get; }

        new int NrUserPictures { get; }
        new void AddUserPicture(string bstrURL);
        new void RemoveUserPicture(int index);
        new string UniqueID { get; }
        new string get_AdvertisementText(short langid);
        new void set_AdvertisementText(short langid, string pVal);
        new IIndexProperty<short, string> AdvertisementText { get; }

        new double GrossPrice { get; set; }
        new string Currency { get; set; }
        new double get_DefaultMountingHeight(int lMountingType);
        new void set_DefaultMountingHeight(int lMountingType, double pVal);
        new IIndexProperty<int, double> DefaultMountingHeight { get; }

        new string get_UserPictureURL(int index);
        new IReadOnlyIndexProperty<int, string> UserPictureURL { get; }

        new int get_UserPictureSize(int index);
        new IReadOnlyIndexProperty<int, int> UserPictureSize { get; }

        new void AddUserPictureIndexed(int index, string bstrURL);
        new void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue);
        new void RemoveUserProperty(string bstrName, short langid);
        new void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);

        new object AvailableLanguages { [return: MarshalAs(UnmanagedType.Struct)] get; }

        new int ULDVersion { get; }
        new void LoadModel3D(string bstrFilename);
        new void SaveModel3D(string bstrFilename);
        new int HasModel3D();

        [return: MarshalAs(UnmanagedType.Struct)]
        new object GetPictureFromSizeAsSafearray(int format, int ulSize);

        [return: MarshalAs(UnmanagedType.Struct)]
        new object GetPictureAsSafearray(int format, int index);

        [return: MarshalAs(UnmanagedType.Struct)]
        new object GetUserPictureAsSafearray(int format, int index);

        /// <summary>
        /// The by-ref overload passes a pointer to the caller's VARIANT, so a value written by
        /// native code is copied back into pVar.
        /// </summary>
        void LoadFromSafearray([MarshalAs(UnmanagedType.Struct), In, Out] ref object pVar);
        /// <summary>
        /// The by-value overload is a separate method with its own slot directly after the by-ref
        /// one, and C# picks it when the argument is not passed with ref.
        /// </summary>
        void LoadFromSafearray([MarshalAs(UnmanagedType.Struct), In] object pVar);
        /// <summary>
        /// The same ref and by-value pairing repeats for the 3D model, picture and user picture
        /// loaders, eight slots in all with LoadFromSafearray.
        /// </summary>
        void LoadModel3DFromSafearray([MarshalAs(UnmanagedType.Struct), In, Out] ref object pVar);
        void LoadModel3DFromSafearray([MarshalAs(UnmanagedType.Struct), In] object pVar);
        /// <summary>
        /// This adds a picture given as a VARIANT, unlike AddPicture, which takes a URL string and
        /// an int flag.
        /// </summary>
        void AddPictureFromSafearray([MarshalAs(UnmanagedType.Struct), In, Out] ref object pVar);
        void AddPictureFromSafearray([MarshalAs(UnmanagedType.Struct), In] object pVar);
        void AddUserPictureFromSafearray([MarshalAs(UnmanagedType.Struct), In, Out] ref object pVar);
        void AddUserPictureFromSafearray([MarshalAs(UnmanagedType.Struct), In] object pVar);
    }
}
