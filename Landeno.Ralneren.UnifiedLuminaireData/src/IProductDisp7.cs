/*
 * Declares the highest-numbered COM interface version of the product record here, under its own
 * GUID. It repeats every IProductDisp6 member in order and with new, including the filter
 * controller and joint mode members, and adds a single read-write GlobalId string as the last
 * slot. Casting a COM object to this type makes the runtime query for this GUID. An object that
 * supports only an earlier version fails that cast with InvalidCastException.
 */
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The base list names all five earlier interfaces; naming IProductDisp6 alone would give the
    /// same assignability, and slots still come only from the members declared here.
    /// </summary>
    [ComVisible(false), ComImport, Guid("79632325-EB94-42C7-A858-460C0FFAE38E"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductDisp7 : IProductDisp6, IProductDisp5, IProductDisp4, IProductDisp3, IProductDisp2,
        IProductDisp
    {
        /// <summary>
        /// An InterfaceIsIUnknown layout starts with the three IUnknown methods, so the
        /// Manufacturer getter takes the fourth vtable slot and its setter the fifth.
        /// </summary>
        new string Manufacturer { get; set; }
        new string get_OrderNo(short langid);
        new void set_OrderNo(short langid, string pVal);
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
        /// <summary>
        /// Mounting-type-keyed values use an int key and a double value, while language-keyed texts
        /// use a short key and a string.
        /// </summary>
        new double get_DefaultDistance(int lMountingType);
        new void set_DefaultDistance(int lMountingType, double pVal);
        new IIndexProperty<int, double> DefaultDistance { get; }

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
        /// <summary>
        /// The flag parameter is an int, so four bytes are passed rather than a boolean.
        /// </summary>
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
        /// <summary>
        /// Copy receives the other object as an IUnknown pointer; the parameter is not typed to any
        /// product interface.
        /// </summary>
        new void Copy([MarshalAs(UnmanagedType.Interface)] object pOther);
        new string FormatIDString(short langid);
        new string get_ExtraRef(short langid);
        new void set_ExtraRef(short langid, string pVal);
        new IIndexProperty<short, string> ExtraRef { get; }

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
        /// <summary>
        /// The display name and value come back through out parameters rather than a return value,
        /// so one call yields both.
        /// </summary>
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
        /// Passing the argument with ref selects the first overload of each pair and lets native
        /// code replace the caller's VARIANT; without ref, the by-value slot right after it is
        /// used.
        /// </summary>
        new void LoadFromSafearray([MarshalAs(UnmanagedType.Struct), In, Out] ref object pVar);
        new void LoadFromSafearray([MarshalAs(UnmanagedType.Struct), In] object pVar);
        new void LoadModel3DFromSafearray([MarshalAs(UnmanagedType.Struct), In, Out] ref object pVar);
        new void LoadModel3DFromSafearray([MarshalAs(UnmanagedType.Struct), In] object pVar);
        new void AddPictureFromSafearray([MarshalAs(UnmanagedType.Struct), In, Out] ref object pVar);
        new void AddPictureFromSafearray([MarshalAs(UnmanagedType.Struct), In] object pVar);
        new void AddUserPictureFromSafearray([MarshalAs(UnmanagedType.Struct), In, Out] ref object pVar);
        new void AddUserPictureFromSafearray([MarshalAs(UnmanagedType.Struct), In] object pVar);

        /// <summary>
        /// The filter controller is typed only as object, and the marshaler passes and returns it
        /// as an IUnknown pointer.
        /// </summary>
        new object FilterController
        {
            [return: MarshalAs(UnmanagedType.Interface)] get;
            [param: MarshalAs(UnmanagedType.Interface)] set;
        }

        /// <summary>
        /// UseAdvancedJointMode is get-only, so SetAdvancedJointMode is the only member here that
        /// changes that mode.
        /// </summary>
        new int UseAdvancedJointMode { get; }
        new void SetAdvancedJointMode();

        /// <summary>
        /// GlobalId is the one member this version adds; placed last, its getter and setter take
        /// the two slots after SetAdvancedJointMode.
        /// </summary>
        string GlobalId { get; set; }
    }
}
