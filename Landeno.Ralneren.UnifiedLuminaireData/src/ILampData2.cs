/*
 * Restates every ILampData member with new and adds three tables: lumen maintenance factors,
 * survival factors and burning times, plus a LifeTime value. Each table is reachable three ways:
 * in bulk through a count and raw nint location for reading or a count and ref double for writing,
 * by count through an Nr property, and per position through get_/set_ pairs with
 * IIndexProperty<int, double> twins. The restated members hide the ILampData ones for callers
 * typed as ILampData2.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface ILampData2 : ILampData
{
  new string get_Name(short langid);

  new void set_Name(short langid, string pVal);

  new IIndexProperty<short, string> Name { get; }

  new int NoLamps { get; set; }

  new double TotalFlux { get; set; }

  new double CorrectionFactor { get; set; }

  new string get_Color(short langid);

  new void set_Color(short langid, string pVal);

  new IIndexProperty<short, string> Color { get; }

  new double TotalLoad { get; set; }

  new double LampLoad { get; set; }

  new int ColorIndex { get; set; }

  new int Dimmable { get; set; }

  new ILightEmittingObj LightEmittingObj { get; set; }

  new int index { get; set; }

  new object ExportXML(object pXMLDoc, object pNodeParent);

  new void ImportXML(object pNode);

  new void SaveXMLFile(string bstrFilename);

  new void LoadXMLFile(string bstrFilename);
  /// <summary>
  /// The out count says how many values there are, while the nint only gives where they are, so the
  /// signature itself does not bind a length to that memory.
  /// </summary>
  void get_LumenMaintenanceFactors(out int pnValues, nint ppValues);

  void put_LumenMaintenanceFactors(
      int nValues, 
      ref double pValues);

  void get_SurvivalFactors(out int pnValues, nint ppValues);

  void put_SurvivalFactors(
      int nValues, 
      ref double pValues);

  void get_BurningTimes(out int pnValues, nint ppValues);

  void put_BurningTimes(
      int nValues, 
      ref double pValues);

  int NrLumenMaintenanceFactors { get; }

  int NrSurvivalFactors { get; }

  int NrBurningTimes { get; }

  double get_LumenMaintenanceFactor(int index);

  void set_LumenMaintenanceFactor(int index, double pVal);

  IIndexProperty<int, double> LumenMaintenanceFactor { get; }

  double get_SurvivalFactor(int index);

  void set_SurvivalFactor(int index, double pVal);

  IIndexProperty<int, double> SurvivalFactor { get; }

  double get_BurningTime(int index);

  void set_BurningTime(int index, double pVal);

  IIndexProperty<int, double> BurningTime { get; }

  /// <summary>
  /// Keyed by a burning time as a double, not by table position, so the key need not match a stored
  /// entry's index.
  /// </summary>
  double get_LumenMaintenanceFactorFromBurningTime(double dBurningTime);

  IReadOnlyIndexProperty<double, double> LumenMaintenanceFactorFromBurningTime { get; }

  double get_SurvivalFactorFromBurningTime(double dBurningTime);

  IReadOnlyIndexProperty<double, double> SurvivalFactorFromBurningTime { get; }

  double LifeTime { get; set; }
}
