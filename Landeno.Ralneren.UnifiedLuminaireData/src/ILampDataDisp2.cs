/*
 * Extends ILampDataDisp with lumen maintenance, survival and burning-time arrays and LifeTime, and
 * repeats all base members so they hide the inherited declarations. Whole arrays travel as single
 * object values instead of a count and pointer pair, and each array setter comes in a ref and a
 * by-value overload. Single elements are read and written by int index, and the two
 * FromBurningTime lookups take a double burning time.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using M3DToolBox;

    public interface ILampDataDisp2 : ILampDataDisp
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
        object LightEmittingObj { get; }
        int index { get; set; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        /// <summary>
        /// get_ returns the whole array as one object; the ref and by-value set_ overloads accept
        /// the same kind of value, so callers may use either.
        /// </summary>
        object get_LumenMaintenanceFactors();
        void set_LumenMaintenanceFactors(ref object pVal);
        void set_LumenMaintenanceFactors(object pVal);
        object get_SurvivalFactors();
        void set_SurvivalFactors(ref object pVal);
        void set_SurvivalFactors(object pVal);
        object get_BurningTimes();
        void set_BurningTimes(ref object pVal);
        void set_BurningTimes(object pVal);
        /// <summary>
        /// Each array has its own count because each is set through its own setter.
        /// </summary>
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
        double get_LumenMaintenanceFactorFromBurningTime(double dBurningTime);
        IReadOnlyIndexProperty<double, double> LumenMaintenanceFactorFromBurningTime { get; }
        double get_SurvivalFactorFromBurningTime(double dBurningTime);
        IReadOnlyIndexProperty<double, double> SurvivalFactorFromBurningTime { get; }
        double LifeTime { get; set; }
    }
}
