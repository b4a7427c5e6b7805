/*
 * Declares a product contract with no base interface. It covers text keyed by language, distances
 * keyed by mounting type, data items and pictures addressed by index, loading and saving through
 * files and XML, and a read-only UniqueID. Unlike IProduct5, it types data items and user data
 * items as object, so the compiler does not check what is added or returned there. IProductDisp2
 * and IProductDisp3 build on it by restating these members and appending more.
 */
using System;
using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
	public interface IProductDisp
	{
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
		/// The item comes back as object, so callers must cast it to the type they expect.
		/// </summary>
		object get_DataItem(int index);
		IReadOnlyIndexProperty<int, object> DataItem {get;}
		int NrDataItems {get;}
		/// <summary>
		/// Accepts any object, so any type check on the new item can only happen at run time.
		/// </summary>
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
		/// <summary>
		/// The load flag is an int rather than a bool.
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
		/// <summary>
		/// Returns object, and no safearray loader is declared in this interface; LoadFromSafearray
		/// appears from IProduct5 on.
		/// </summary>
		object SaveSafeArray();
		void LoadXSLPackage(string bstrFilename);
		void SaveXSLPackage(string bstrFilename);
		int HasXSLPackage();
		byte[] get_UserPicture(int index);
		IReadOnlyIndexProperty<int, byte[]> UserPicture {get;}
		int NrUserPictures {get;}
		void AddUserPicture(string bstrURL);
		void RemoveUserPicture(int index);
		/// <summary>
		/// Read-only, with no setter at any level of this family.
		/// </summary>
		string UniqueID {get;}
	}
}
