/*
 * Restates every IDataItemDisp7 member and adds a single method, SetRotationOrder. That method is
 * the only write path for rotation order, which stays a get-only property. Because the full member
 * list repeats, callers holding an IDataItemDisp8 reference bind to these declarations rather than
 * to any same-signature members of the seven listed bases. Everything else keeps the earlier
 * patterns: language-keyed text pairs with an indexed-property twin, lists with count, indexed
 * read, Add and Remove by index, and file- or object-based model loading.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IDataItemDisp8 : IDataItemDisp7, IDataItemDisp6, IDataItemDisp5, IDataItemDisp4, IDataItemDisp3, IDataItemDisp2, IDataItemDisp
{
  int Shape3D { get; set; }

  int Type { get; set; }

  object Position { get; set; }

  object Rotation { get; set; }

  object Size { get; set; }

  int Color { get; set; }

  string get_ArticleNo(short langid);

  void set_ArticleNo(short langid, string pVal);

  IIndexProperty<short, string> ArticleNo { get; }

  string get_ArticleName(short langid);

  void set_ArticleName(short langid, string pVal);

  IIndexProperty<short, string> ArticleName { get; }

  int ArticleID { get; set; }

  string Manufacturer { get; set; }

  string get_Description(short langid);

  void set_Description(short langid, string pVal);

  IIndexProperty<short, string> Description { get; }

  int NrLightEmittingObj { get; }

  object get_LightEmittingObj(int index);

  IReadOnlyIndexProperty<int, object> LightEmittingObj { get; }

  int NrEmergencyLightEmittingObj { get; }

  object get_EmergencyLightEmittingObj(int index);

  IReadOnlyIndexProperty<int, object> EmergencyLightEmittingObj { get; }
  void AddLightEmittingObj(object pNewVal);

  void AddEmergencyLightEmittingObj(object pNewVal);

  void LoadFile(string bstrFilename);

  void RemoveLightEmittingObj(int index);

  void RemoveEmergencyLightEmittingObj(int index);

  void LoadModel3D(string bstrFilename);

  void SaveModel3D(string bstrFilename);

  int HasModel3D();

  object Product { get; }

  int index { get; set; }

  object ExportXML(object pXMLDoc, object pNodeParent);

  void ImportXML(object pNode);

  void SaveXMLFile(string bstrFilename);

  void LoadXMLFile(string bstrFilename);

  string get_OrderNo(short langid);

  void set_OrderNo(short langid, string pVal);

  IIndexProperty<short, string> OrderNo { get; }

  string get_AdvertisementText(short langid);

  void set_AdvertisementText(short langid, string pVal);

  IIndexProperty<short, string> AdvertisementText { get; }

  int Rotatable { get; set; }

  int IncludedInMeasurement { get; set; }

  object AvailableLanguages { get; }
  void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue);

  void RemoveUserProperty(string bstrName, short langid);

  void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);

  object PositionM3D { get; set; }

  object RotationM3D { get; set; }

  object SizeM3D { get; set; }

  string Model3DFilename { get; }

  object XAxisRotateParams { get; set; }

  object YAxisRotateParams { get; set; }

  object ZAxisRotateParams { get; set; }

  string M3DName { get; set; }
  void LoadModel3DFromSafearray(ref object pVar);

  void LoadModel3DFromSafearray(object pVar);

  object get_DataItem(int index);

  IReadOnlyIndexProperty<int, object> DataItem { get; }

  int NrDataItems { get; }
  /// <summary>
  /// Takes the child as an object, so the parameter type does not check what kind of item is added.
  /// </summary>
  void AddDataItem(object pNewItem);

  /// <summary>
  /// Removes by position, the same int key that get_DataItem reads with.
  /// </summary>
  void RemoveDataItem(int index);

  int IsProductChild { get; }

  int IsDataItemChild { get; }

  object DataItemParent { get; }

  string NestingIdentifier { get; }

  object AbsolutePositionM3D { get; }

  /// <summary>
  /// Still get-only here; SetRotationOrder at the end is how a value is written.
  /// </summary>
  int RotationOrder { get; }
  void UseAdvancedJointMode(ref int pVal);

  void SetAdvancedJointMode();

  /// <summary>
  /// Writes the value that RotationOrder reads back, giving a setter without changing the
  /// property's get-only shape.
  /// </summary>
  void SetRotationOrder(int newVal);
}
