/*
 * Declares the contract for a product record that extends IProduct4. It adds text fields keyed by
 * language, distances and heights keyed by mounting type, and lists of data items, user data
 * items, pictures and user pictures addressed by index. It also adds calls that load and save
 * through files, XML and safearrays. Each language-dependent text field comes as a get_ method and
 * a set_ method taking a short language id, plus an IIndexProperty keyed by that same short. Lists
 * are read by int index, sized by an Nr count and changed through Add and Remove calls. Every
 * member declared here is declared again, unchanged, in IProduct6 and IProduct7.
 */
using System;


namespace Landeno.Ralneren.UnifiedLuminaireData
{
	public interface IProduct5 : Landeno.Ralneren.UnifiedLuminaireData.IProduct4
	{
		/// <summary>
		/// Any IProduct4 member with this same signature is hidden by this declaration when the
		/// reference is typed as IProduct5, and one public member on an implementing class
		/// satisfies both.
		/// </summary>
		string Manufacturer {get;set;}
		string get_OrderNo(short langid);
		void set_OrderNo(short langid, string pVal);
		/// <summary>
		/// Keyed by the same short language id that get_OrderNo and set_OrderNo take, so an
		/// implementation must supply both the method pair and the indexed form.
		/// </summary>
		IIndexProperty<short, string> OrderNo {get;}
		int Type {get;set;}
		string get_Assortment(short langid);
		void set_Assortment(short langid, string pVal);
		IIndexProperty<short, string> Assortment {get;}
		string get_Family(short langid);
		void set_Family(short langid, string pVal);
		IIndexProperty<short, string> Family {get;}
		int ArticleID {get;set;}
		string get_Description(short langid);
		void set_Description(short langid, string pVal);
		IIndexProperty<short, string> Description {get;}
		int TimeStamp {get;set;}
		int MountingType {get;set;}
		int ReferencePlane {get;set;}
		/// <summary>
		/// Distance and mounting height take an int mounting type as key, the same type as the
		/// MountingType property, rather than the short language id used by the text fields.
		/// </summary>
		double get_DefaultDistance(int lMountingType);
		void set_DefaultDistance(int lMountingType, double pVal);
		IIndexProperty<int, double> DefaultDistance {get;}
		/// <summary>
		/// Data items are typed as IDataItem here, whereas IProductDisp and its descendants declare
		/// the same list with object.
		/// </summary>
		Landeno.Ralneren.UnifiedLuminaireData.IDataItem get_DataItem(int index);
		IReadOnlyIndexProperty<int, Landeno.Ralneren.UnifiedLuminaireData.IDataItem> DataItem {get;}
		int NrDataItems {get;}
		/// <summary>
		/// Add takes no position while Remove takes an int index, so where a new item lands is up
		/// to the implementation; NrDataItems is the only declared count.
		/// </summary>
		void AddDataItem(Landeno.Ralneren.UnifiedLuminaireData.IDataItem pNewItem);
		void RemoveDataItem(int index);
		Landeno.Ralneren.UnifiedLuminaireData.IUserDataItem get_UserDataItem(int index);
		IReadOnlyIndexProperty<int, Landeno.Ralneren.UnifiedLuminaireData.IUserDataItem> UserDataItem {get;}
		int NrUserDataItems {get;}
		void AddUserDataItem(Landeno.Ralneren.UnifiedLuminaireData.IUserDataItem pNewItem);
		void RemoveUserDataItem(int index);
		/// <summary>
		/// A picture can be fetched by a size key through PictureFromSize or by position through
		/// Picture, and both return raw byte arrays; PictureURL and PictureSize take the same
		/// position as Picture.
		/// </summary>
		byte[] get_PictureFromSize(int ulSize);
		IReadOnlyIndexProperty<int, byte[]> PictureFromSize {get;}
		byte[] get_Picture(int index);
		IReadOnlyIndexProperty<int, byte[]> Picture {get;}
		string get_PictureURL(int index);
		IReadOnlyIndexProperty<int, string> PictureURL {get;}
		int get_PictureSize(int index);
		IReadOnlyIndexProperty<int, int> PictureSize {get;}
		int NrPictures {get;}
		/// <summary>
		/// The load flag is an int, not a bool, so the interface does not fix which values mean
		/// load now.
		/// </summary>
		void AddPicture(string bstrURL, int bLoadImmediate);
		void RemovePicture(int index);
		void SavePicture(int index, string bstrFilename);
		int Language {get;set;}
		int Country {get;set;}
		string get_ArticleNo(short langid);
		void set_ArticleNo(short langid, string pVal);
		IIndexProperty<short, string> ArticleNo {get;}
		string get_ArticleName(short langid);
		void set_ArticleName(short langid, string pVal);
		IIndexProperty<short, string> ArticleName {get;}
		void LoadFile(string bstrFilename);
		/// <summary>
		/// Copy takes object, so the compiler places no limit on what a caller passes.
		/// </summary>
		void Copy(object pOther);
		string FormatIDString(short langid);
		string get_ExtraRef(short langid);
		void set_ExtraRef(short langid, string pVal);
		IIndexProperty<short, string> ExtraRef {get;}
		/// <summary>
		/// Both the document and the parent node are object, and so is the result, so callers must
		/// cast whatever comes back.
		/// </summary>
		object ExportXML(object pXMLDoc, object pNodeParent);
		void ImportXML(object pNode);
		int SavePictures {get;set;}
		void SaveXMLFile(string bstrFilename);
		void LoadXMLFile(string bstrFilename);
		object SaveSafeArray();
		void LoadXSLPackage(string bstrFilename);
		void SaveXSLPackage(string bstrFilename);
		/// <summary>
		/// HasXSLPackage, like HasModel3D further down, reports presence as an int rather than a
		/// bool.
		/// </summary>
		int HasXSLPackage();
		byte[] get_UserPicture(int index);
		IReadOnlyIndexProperty<int, byte[]> UserPicture {get;}
		int NrUserPictures {get;}
		void AddUserPicture(string bstrURL);
		void RemoveUserPicture(int index);
		string UniqueID {get;}
		string get_AdvertisementText(short langid);
		void set_AdvertisementText(short langid, string pVal);
		IIndexProperty<short, string> AdvertisementText {get;}
		double GrossPrice {get;set;}
		string Currency {get;set;}
		double get_DefaultMountingHeight(int lMountingType);
		void set_DefaultMountingHeight(int lMountingType, double pVal);
		IIndexProperty<int, double> DefaultMountingHeight {get;}
		string get_UserPictureURL(int index);
		IReadOnlyIndexProperty<int, string> UserPictureURL {get;}
		int get_UserPictureSize(int index);
		IReadOnlyIndexProperty<int, int> UserPictureSize {get;}
		/// <summary>
		/// Unlike AddUserPicture, this overload names the target position explicitly.
		/// </summary>
		void AddUserPictureIndexed(int index, string bstrURL);
		void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue);
		void RemoveUserProperty(string bstrName, short langid);
		/// <summary>
		/// Both results are out parameters, so an implementation must assign them before returning
		/// normally, even when nothing matches bstrName and langid.
		/// </summary>
		void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);
		object AvailableLanguages {get;}
		int ULDVersion {get;}
		void LoadModel3D(string bstrFilename);
		void SaveModel3D(string bstrFilename);
		int HasModel3D();
		object GetPictureFromSizeAsSafearray(PictureFormat format, int ulSize);
		object GetPictureAsSafearray(PictureFormat format, int index);
		object GetUserPictureAsSafearray(PictureFormat format, int index);
		/// <summary>
		/// Each safearray loader comes in a ref overload and a by-value overload; C# binds the ref
		/// one only when the call site writes ref, so an implementation must provide both.
		/// </summary>
		void LoadFromSafearray(ref object pVar);
		void LoadFromSafearray(object pVar);
		void LoadModel3DFromSafearray(ref object pVar);
		void LoadModel3DFromSafearray(object pVar);
		void AddPictureFromSafearray(ref object pVar);
		void AddPictureFromSafearray(object pVar);
		void AddUserPictureFromSafearray(ref object pVar);
		void AddUserPictureFromSafearray(object pVar);
	}
}
