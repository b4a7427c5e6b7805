/*
 * Declares a filter relation object: its own ID and position, a LeoID, and a list of filter object
 * IDs. IDs are added by value, read by position and counted by NrRelations. RemoveFilterObjID
 * takes its argument under the name ID rather than index.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IFilterRelationObj
{
  int ID { get; set; }

  int index { get; set; }

  object ExportXML(object pXMLDoc, object pNodeParent);

  void ImportXML(object pNode);

  void SaveXMLFile(string bstrFilename);

  void LoadXMLFile(string bstrFilename);

  FilterController FilterController { get; set; }

  int LeoID { get; set; }

  int NrRelations { get; }

  int get_FilterObjID(int index);

  IReadOnlyIndexProperty<int, int> FilterObjID { get; }
  void AddFilterObjID(int newVal);

  void RemoveFilterObjID(int ID);
}
