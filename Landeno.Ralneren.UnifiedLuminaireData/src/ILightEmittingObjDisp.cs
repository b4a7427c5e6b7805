/*
 * Declares a chain of three interfaces that mirror the light-emitting object members, using
 * object-typed values where the other interfaces use tagVec3D, IPhotometricObj, ILampData and
 * IDataItem. ILightEmittingObjDisp2 adds four height values and the emergency setting.
 * ILightEmittingObjDisp3 adds file and byte-array persistence, display names and maintenance data.
 * Each derived interface re-declares Position, Rotation, Size, PhotometricObj, get_LampData,
 * LampData and DataItem with new, which hides the inherited members of identical signature.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface ILightEmittingObjDisp
    {
        string Name { get; set; }
        double DimValue { get; set; }

        /// <summary>
        /// Position, Rotation and Size are plain object properties here, unlike the tagVec3D
        /// get_/set_ pairs of ILightEmittingObj3, so this contract does not fix the concrete value
        /// type.
        /// </summary>
        object Position { get; set; }
        object Rotation { get; set; }
        object Size { get; set; }
        int Shape2D { get; set; }
        object PhotometricObj { get; set; }
        double TiltMin { get; set; }
        double TiltMax { get; set; }
        double TiltDist { get; set; }
        double RotMin { get; set; }
        double RotMax { get; set; }
        double RotDist { get; set; }
        double LVKRotation { get; set; }

        int LumDistType { get; set; }
        int NrLampData { get; }
        object get_LampData(int index);
        IReadOnlyIndexProperty<int, object> LampData { get; }
        void AddLampData(object pNewVal);
        void LoadFile(string bstrFilename);
        void RemoveLampData(int index);
        double get_Luminance(double dFlux, double dC, double dG);
        IReadOnlyIndexProperty<double, double, double, double> Luminance { get; }

        double get_PositionIndex(double H, double T, double R);
        IReadOnlyIndexProperty<double, double, double, double> PositionIndex { get; }

        int MissingValues { get; set; }
        /// <summary>
        /// DataItem is get-only here, while ILightEmittingObj3 also allows setting it.
        /// </summary>
        object DataItem { get; }
        
        
        int index { get; set; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
    }

    public interface ILightEmittingObjDisp2 : ILightEmittingObjDisp
    {
        double HeightC0 { get; set; }
        double HeightC90 { get; set; }
        double HeightC180 { get; set; }
        double HeightC270 { get; set; }
        int IsEmergency { get; set; }
        /// <summary>
        /// These re-declarations hide identical inherited members, so a class implementing
        /// ILightEmittingObjDisp2 can supply a different body for each interface level through
        /// explicit implementation.
        /// </summary>
        new object Position { get; set; }
        new object Rotation { get; set; }
        new object Size { get; set; }
        new object PhotometricObj { get; set; }
        new object get_LampData(int index);
        new IReadOnlyIndexProperty<int, object> LampData { get; }
        new object DataItem { get; }
    }

    public interface ILightEmittingObjDisp3 : ILightEmittingObjDisp2
    {
        void SaveFile(string bstrFilename, int format);
        byte[] SaveAsSafearray(int format);
        void LoadFromSafearray(ref object pVar);
        void LoadFromSafearray(object pVar);
        /// <summary>
        /// Unlike in ILightEmittingObj3, the picture format here is an int instead of a
        /// PictureFormat.
        /// </summary>
        byte[] GetLVKPictureAsSafearray(int format, int Size);
        string get_DisplayName(short langid);
        void set_DisplayName(short langid, string pVal);
        IIndexProperty<short, string> DisplayName { get; }
        /// <summary>
        /// Maintenance intervals and factors travel as a single object value here rather than as a
        /// count with a pointer, and each setter has both by-ref and by-value overloads.
        /// </summary>
        void set_LuminaireMaintenanceIntervals(ref object value);
        void set_LuminaireMaintenanceIntervals(object value);
        object get_LuminaireMaintenanceIntervals();
        int NrLuminaireMaintenanceIntervals { get; }
        object get_LuminaireMaintenanceFactors(int environmentCondition);
        void set_LuminaireMaintenanceFactors(int environmentCondition, ref object pValues);
        void set_LuminaireMaintenanceFactors(int environmentCondition, object pValues);
        int NrLuminaireMaintenanceFactors { get; }
        double get_LuminaireMaintenanceFactor(int environmentCondition, double maintenanceInterval);
        IReadOnlyIndexProperty<int, double, double> LuminaireMaintenanceFactor { get; }
        new object Position { get; set; }
        new object Rotation { get; set; }
        new object Size { get; set; }
        new object PhotometricObj { get; set; }
        new object get_LampData(int index);
        new IReadOnlyIndexProperty<int, object> LampData { get; }
        new object DataItem { get; }
    }

}
