/*
 * Declares a photometric data contract that does not inherit IPhotometricObj. It keeps the
 * descriptive strings, table access, and XML and file loading. It drops the pointer-based bulk
 * get_/put_ methods and exposes some members as object instead.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface IPhotometricObjDisp
    {
        string Manufacturer { get; set; }
        string Name { get; set; }
        string MeasureProtocol { get; set; }
        string URL { get; set; }
        double Eta { get; set; }
        double EtaA { get; set; }
        int Symmetry { get; set; }
        double EtaB { get; set; }
        double get_Drr(int index);
        void set_Drr(int index, double pVal);
        IIndexProperty<int, double> Drr { get; }
        /// <summary>
        /// Interpolation is a plain int, so no enum limits the accepted values at this level.
        /// </summary>
        double get_I(double dC, double dG, int Interpolation);
        IReadOnlyIndexProperty<double, double, int, double> I { get; }
        double DeltaC { get; set; }
        double DeltaG { get; set; }
        double CF { get; set; }
        int NrHalfValueAngles { get; set; }
        double get_HalfValueAngle(int index);
        void set_HalfValueAngle(int index, double pVal);
        IIndexProperty<int, double> HalfValueAngle { get; }
        int NrCPlanes { get; set; }
        int NrGAngles { get; set; }
        double get_CPlane(int index);
        void set_CPlane(int index, double pVal);
        IIndexProperty<int, double> CPlane { get; }
        double get_GAngle(int index);
        void set_GAngle(int index, double pVal);
        IIndexProperty<int, double> GAngle { get; }
        double get_I2(int CIndex, int GIndex);
        void set_I2(int CIndex, int GIndex, double pVal);
        IIndexProperty<int, int, double> I2 { get; }
        double MeasureTilt
        {
            get;
            set;
        }
        void LoadFile(string bstrFilename);
        /// <summary>
        /// Typed object and read-only, unlike the settable ILightEmittingObj property of
        /// IPhotometricObj, so the link cannot be changed through this interface.
        /// </summary>
        object LightEmittingObj { get; }
        double CutoffBelow { get; }
        double CutoffAbove { get; }
        double IMax { get; }

        /// <summary>
        /// Also object here, where IPhotometricObj returns byte[], so callers cast before reading
        /// the picture data.
        /// </summary>
        object LVKPicture { get; }

        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
    }
}
