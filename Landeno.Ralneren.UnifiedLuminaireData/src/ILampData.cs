/*
 * Declares lamp data: multilingual name and color via get_/set_ pairs with IIndexProperty twins,
 * lamp count, flux, correction factor, loads, color index and a dimmable flag as an int. It also
 * carries a settable back reference to its light-emitting object and XML and file persistence.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface ILampData
{
  string get_Name(short langid);

  void set_Name(short langid, string pVal);

  IIndexProperty<short, string> Name { get; }

  int NoLamps { get; set; }

  double TotalFlux { get; set; }

  double CorrectionFactor { get; set; }

  string get_Color(short langid);

  void set_Color(short langid, string pVal);

  IIndexProperty<short, string> Color { get; }

  double TotalLoad { get; set; }

  double LampLoad { get; set; }

  int ColorIndex { get; set; }

  int Dimmable { get; set; }

  ILightEmittingObj LightEmittingObj { get; set; }

  int index { get; set; }

  object ExportXML(object pXMLDoc, object pNodeParent);

  void ImportXML(object pNode);

  void SaveXMLFile(string bstrFilename);

  void LoadXMLFile(string bstrFilename);
}
