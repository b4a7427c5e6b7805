using System;

namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IEulumdat
{
  string Manufacturer { get; set; }

  LDTType Type { get; set; }

  LDTSymmetry Symmetry { get; set; }

  int NrCPlanes { get; set; }

  double DeltaC { get; set; }

  int NrGAngles { get; set; }

  double DeltaG { get; set; }

  string MeasureProtocol { get; set; }

  string LumName { get; set; }

  string LumNr { get; set; }

  string Filename { get; set; }

  string DateOperator { get; set; }

  double Length { get; set; }

  double Width { get; set; }

  double Height { get; set; }

  double LumLength { get; set; }

  double LumWidth { get; set; }

  double LumHeightC0 { get; set; }

  double LumHeightC90 { get; set; }

  double LumHeightC180 { get; set; }

  double LumHeightC270 { get; set; }

  double EtaBelow { get; set; }

  double Eta { get; set; }

  double OBFactor { get; set; }

  double MeasureTilt { get; set; }

  int NrStdEquipments { get; set; }

  /// <summary>
  /// All six per-index properties that follow are keyed by an int, next to the NrStdEquipments
  /// count above.
  /// </summary>
  int get_NrLamps(int index);

  void set_NrLamps(int index, int pVal);

  IIndexProperty<int, int> NrLamps { get; }

  string get_LampType(int index);

  void set_LampType(int index, string pVal);

  IIndexProperty<int, string> LampType { get; }

  double get_TotalFlux(int index);

  void set_TotalFlux(int index, double pVal);

  IIndexProperty<int, double> TotalFlux { get; }

  string get_LampColor(int index);

  void set_LampColor(int index, string pVal);

  IIndexProperty<int, string> LampColor { get; }

  int get_ColorIndex(int index);

  void set_ColorIndex(int index, int pVal);

  IIndexProperty<int, int> ColorIndex { get; }

  double get_TotalLoad(int index);

  void set_TotalLoad(int index, double pVal);

  IIndexProperty<int, double> TotalLoad { get; }
  /// <summary>
  /// Unlike the grid arrays below, this pair hands over a whole double[] in one argument.
  /// </summary>
  void get_Drr(out double[] pVal);

  void put_Drr(double[] newVal);

  /// <summary>
  /// The count comes back through the out parameter, while the values are addressed by a bare nint,
  /// so the type system does not tie that memory to the count.
  /// </summary>
  void get_CPlanes(out int pnPlanes, nint ppPlanes);

  void put_CPlanes(int nPlanes, ref double pPlanes);

  void get_GAngles(out int pnAngles, nint ppAngles);

  void put_GAngles(int nAngles, ref double pAngles);

  /// <summary>
  /// Reports two counts for reading, yet put_IValues below takes a single flat count.
  /// </summary>
  void get_IValues(
      out int pnCPlanes, 
      out int pnGAngles, 
      nint   ppValues);

  void put_IValues(
      int nValues, 
      ref double pValues);

  double get_I(
      double dC, 
      double dG, 
      LDTInterpolation Interpolation);

  IReadOnlyIndexProperty<double, double, LDTInterpolation, double> I { get; }

  void get_HalfValueAngles(out int pnAngles, nint ppAngles);

  void put_HalfValueAngles(int nAngles, ref double pAngles);

  double IMax { get; set; }

  double CIMax { get; set; }

  double GIMax { get; set; }
}
