/*
 * Late-bound form of the filter relation object, with a read-only FilterController typed as
 * object. Filter object IDs are readable only through get_FilterObjID, with no indexed property.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IFilterRelationObjDisp
{
  int ID { get; set; }

  object ExportXML(object pXMLDoc, object pNodeParent);

  void ImportXML(object pNode);

  void SaveXMLFile(string bstrFilename);

  void LoadXMLFile(string bstrFilename);

  object FilterController { get; }

  int index { get; set; }

  int NrRelations { get; }

  int get_FilterObjID(int index);
  void AddFilterObjID(int newVal);

  void RemoveFilterObjID(int ID);

  int LeoID { get; set; }
}
