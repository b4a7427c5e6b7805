/*
 * Extends IProductDisp with advertisement text, a gross price and a currency, and default mounting
 * heights keyed by mounting type. It also adds user picture URLs and sizes, insertion of a user
 * picture at a given position, named user properties per language, the available languages and
 * ULDVersion. Every IProductDisp member is restated with an identical signature, which hides the
 * base declarations for references typed as IProductDisp2. Data items stay typed as object, as in
 * the base.
 */
using System;
using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
	public interface IProductDisp2 : Landeno.Ralneren.UnifiedLuminaireData.IProductDisp
	{
		/// <summary>
		/// A single public member on an implementing class satisfies both this declaration and the
		/// one in IProductDisp; explicit implementation would need one for each.
		/// </summary>
		string Manufacturer {get;set;}
		string get_OrderNo(short langid);
		void set_OrderNo(short langid, string pVal);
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
		double get_DefaultDistance(int lMountingType);
		void set_DefaultDistance(int lMountingType, double pVal);
		IIndexProperty<int, double> DefaultDistance {get;}
		/// <summary>
		/// Still typed as object, so callers must cast the result.
		/// </summary>
		object get_DataItem(int index);
		IReadOnlyIndexProperty<int, object> DataItem {get;}
		int NrDataItems {get;}
		void AddDataItem(object pNewItem);
		void RemoveDataItem(int index);
		object get_UserDataItem(int index);
		IReadOnlyIndexProperty<int, object> UserDataItem {get;}
		int NrUserDataItems {get;}
		void AddUserDataItem(object pNewItem);
		void RemoveUserDataItem(int index);
		byte[] get_PictureFromSize(int ulSize);
		IReadOnlyIndexProperty<int, byte[]> PictureFromSize {get;}
		byte[] get_Picture(int index);
		IReadOnlyIndexProperty<int, byte[]> Picture {get;}
		string get_PictureURL(int index);
		IReadOnlyIndexProperty<int, string> PictureURL {get;}
		int get_PictureSize(int index);
		IReadOnlyIndexProperty<int, int> PictureSize {get;}
		int NrPictures {get;}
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
		void Copy(object pOther);
		string FormatIDString(short langid);
		string get_ExtraRef(short langid);
		void set_ExtraRef(short langid, string pVal);
		IIndexProperty<short, string> ExtraRef {get;}
		object ExportXML(object pXMLDoc, object pNodeParent);
		void ImportXML(object pNode);
		int SavePictures {get;set;}
		void SaveXMLFile(string bstrFilename);
		void LoadXMLFile(string bstrFilename);
		object SaveSafeArray();
		void LoadXSLPackage(string bstrFilename);
		void SaveXSLPackage(string bstrFilename);
		int HasXSLPackage();
		byte[] get_UserPicture(int index);
		IReadOnlyIndexProperty<int, byte[]> UserPicture {get;}
		int NrUserPictures {get;}
		void AddUserPicture(string bstrURL);
		void RemoveUserPicture(int index);
		string UniqueID {get;}
		/// <summary>
		/// AdvertisementText follows the same language-keyed triple as the other text fields.
		/// </summary>
		string get_AdvertisementText(short langid);
		void set_AdvertisementText(short langid, string pVal);
		IIndexProperty<short, string> AdvertisementText {get;}
		/// <summary>
		/// The price is a double and the currency a separate string; nothing in the interface ties
		/// one to the other.
		/// </summary>
		double GrossPrice {get;set;}
		string Currency {get;set;}
		/// <summary>
		/// The key is an int mounting type, the same kind of key as DefaultDistance.
		/// </summary>
		double get_DefaultMountingHeight(int lMountingType);
		void set_DefaultMountingHeight(int lMountingType, double pVal);
		IIndexProperty<int, double> DefaultMountingHeight {get;}
		string get_UserPictureURL(int index);
		IReadOnlyIndexProperty<int, string> UserPictureURL {get;}
		int get_UserPictureSize(int index);
		IReadOnlyIndexProperty<int, int> UserPictureSize {get;}
		/// <summary>
		/// Takes an explicit position, unlike AddUserPicture, which only takes a URL.
		/// </summary>
		void AddUserPictureIndexed(int index, string bstrURL);
		/// <summary>
		/// A user property is addressed by its name together with a language id, and
		/// RemoveUserProperty and GetUserProperty take that same pair.
		/// </summary>
		void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue);
		void RemoveUserProperty(string bstrName, short langid);
		/// <summary>
		/// Both outputs are out parameters, so an implementation must assign them before returning
		/// normally.
		/// </summary>
		void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);
		/// <summary>
		/// Typed as object, so callers must cast it to whatever collection the implementation
		/// returns.
		/// </summary>
		object AvailableLanguages {get;}
		/// <summary>
		/// Read-only int, with no setter in this family.
		/// </summary>
		int ULDVersion {get;}
	}
}
