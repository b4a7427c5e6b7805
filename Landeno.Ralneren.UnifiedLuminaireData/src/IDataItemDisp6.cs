/*
 * Restates the whole IDataItemDisp5 member set and adds loading a 3D model from an object instead
 * of from a file name. Each restated member hides the same-signature member of the listed bases
 * for callers typed as IDataItemDisp6. An implementing class can still satisfy all of them at once
 * with a single public member of matching signature.
 */
using System;

namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IDataItemDisp6 : IDataItemDisp5, IDataItemDisp4, IDataItemDisp3, IDataItemDisp2, IDataItemDisp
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

  /// <summary>
  /// Takes a file name; the LoadModel3DFromSafearray overloads at the end take the model data as an
  /// object instead.
  /// </summary>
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
  /// <summary>
  /// The two overloads differ only in whether the object is passed by ref. A caller writing ref
  /// binds to this one and may see the variable changed; a plain argument binds to the by-value
  /// overload below.
  /// </summary>
  void LoadModel3DFromSafearray(ref object pVar);

  void LoadModel3DFromSafearray(object pVar);
}
