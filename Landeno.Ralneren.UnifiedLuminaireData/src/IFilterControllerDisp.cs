/*
 * Mirrors the filter controller contract with every typed argument and result widened to object.
 * There is no Product property. Filters per light-emitting object are still found by a count
 * followed by an indexed read, but the object argument is no longer checked by type.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IFilterControllerDisp
{
  object ExportXML(object pXMLDoc, object pNodeParent);

  void ImportXML(object pNode);

  void SaveXMLFile(string bstrFilename);

  void LoadXMLFile(string bstrFilename);

  int NrFilterObj { get; }

  object get_FilterObj(int index);

  IReadOnlyIndexProperty<int, object> FilterObj { get; }
  void AddFilterObj(object pNewVal);

  void RemoveFilterObj(int index);

  int NrFilterRelationObj { get; }

  object get_FilterRelationObj(int index);

  IReadOnlyIndexProperty<int, object> FilterRelationObj { get; }
  void AddFilterRelationObj(object pNewVal);

  void RemoveFilterRelationObj(int index);

  int get_NrFilterForLightEmittingObj(object pLEO);

  /// <summary>
  /// Same two-step lookup as the count method above, with the light-emitting object passed as
  /// object.
  /// </summary>
  object get_FilterForLightEmittingObj(
      object pLEO, 
      int index);

  IReadOnlyIndexProperty<object, int, object> FilterForLightEmittingObj { get; }
}
