/*
 * Declares the typed contract that ties filter objects and filter relation objects to a product.
 * Both lists use the same pattern: an Nr count, an indexed read, Add and Remove by int index.
 * Filters can also be looked up per light-emitting object by asking for a count first and then
 * reading by position.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IFilterController
{
  object ExportXML(object pXMLDoc, object pNodeParent);

  void ImportXML(object pNode);

  void SaveXMLFile(string bstrFilename);

  void LoadXMLFile(string bstrFilename);

  IProduct Product { get; set; }

  int NrFilterObj { get; }

  FilterObj get_FilterObj(int index);

  IReadOnlyIndexProperty<int, FilterObj> FilterObj { get; }
  void AddFilterObj(FilterObj pNewVal);

  void RemoveFilterObj(int index);

  int NrFilterRelationObj { get; }

  FilterRelationObj get_FilterRelationObj(int index);

  IReadOnlyIndexProperty<int, FilterRelationObj> FilterRelationObj { get; }
  void AddFilterRelationObj(FilterRelationObj pNewVal);

  void RemoveFilterRelationObj(int index);

  /// <summary>
  /// Gives the count to iterate with for one light-emitting object; the indexed read below takes
  /// that object plus a position.
  /// </summary>
  int get_NrFilterForLightEmittingObj(ILightEmittingObj pLEO);

  FilterObj get_FilterForLightEmittingObj(ILightEmittingObj pLEO, int index);

  IReadOnlyIndexProperty<ILightEmittingObj, int, FilterObj> FilterForLightEmittingObj { get; }
}
