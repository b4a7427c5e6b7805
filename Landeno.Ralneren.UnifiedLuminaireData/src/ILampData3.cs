/*
 * Restates the whole ILampData2 member set with new and lists both ILampData2 and ILampData as
 * bases. It adds descriptive lamp fields: manufacturer, lamp type, designation type, socket,
 * ballast, voltage, an emergency ballast lumen factor and a maintenance lamp type. Callers typed
 * as ILampData3 bind to these declarations, while an implementing class can satisfy all three
 * interfaces with one public member per signature. Table access, bulk transfer and the
 * burning-time lookups keep the ILampData2 shapes unchanged.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface ILampData3 : ILampData2, ILampData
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
  /// Same bulk pattern as in ILampData2: a count out and a raw nint location in, with the put_ form
  /// taking a count and a ref double.
  /// </summary>
  new void get_LumenMaintenanceFactors(out int pnValues, nint ppValues);

  new void put_LumenMaintenanceFactors(
      int nValues, 
      ref double pValues);

  new void get_SurvivalFactors(out int pnValues, nint ppValues);

  new void put_SurvivalFactors(
      int nValues, 
      ref double pValues);

  new void get_BurningTimes(out int pnValues, nint ppValues);

  new void put_BurningTimes(
      int nValues, 
      ref double pValues);

  new int NrLumenMaintenanceFactors { get; }

  new int NrSurvivalFactors { get; }

  new int NrBurningTimes { get; }

  new double get_LumenMaintenanceFactor(int index);

  new void set_LumenMaintenanceFactor(
      int index, 
      double pVal);

  new IIndexProperty<int, double> LumenMaintenanceFactor { get; }

  new double get_SurvivalFactor(int index);

  new void set_SurvivalFactor(int index, double pVal);

  new IIndexProperty<int, double> SurvivalFactor { get; }

  new double get_BurningTime(int index);

  new void set_BurningTime(int index, double pVal);

  new IIndexProperty<int, double> BurningTime { get; }

  new double get_LumenMaintenanceFactorFromBurningTime(double dBurningTime);
  new IReadOnlyIndexProperty<double, double> LumenMaintenanceFactorFromBurningTime { get; }

  new double get_SurvivalFactorFromBurningTime(double dBurningTime);

  new IReadOnlyIndexProperty<double, double> SurvivalFactorFromBurningTime { get; }

  new double LifeTime { get; set; }

  /// <summary>
  /// The members from here on are new in ILampData3, all plain settable properties with no language
  /// key.
  /// </summary>
  string Manufacturer { get; set; }

  string LampType { get; set; }

  int DesignationType { get; set; }

  string Socket { get; set; }

  string Ballast { get; set; }

  double Voltage { get; set; }

  double EmergencyBallastLumenFactor { get; set; }

  int MaintenanceLampType { get; set; }
}
