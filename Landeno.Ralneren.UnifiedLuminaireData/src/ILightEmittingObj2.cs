/*
 * Repeats every ILightEmittingObj member unchanged and adds heights for C0, C90, C180 and C270
 * plus IsEmergency, so an ILightEmittingObj2 reference reaches the whole member set without a
 * cast.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using M3DToolBox;

    public interface ILightEmittingObj2 : ILightEmittingObj
    {
        string Name { get; set; }
        double DimValue { get; set; }
        tagVec3D get_Position();
        tagVec3D get_Rotation();
        tagVec3D get_Size();
        void set_Position(tagVec3D pVal);
        void set_Rotation(tagVec3D pVal);
        void set_Size(tagVec3D pVal);
        int Shape2D { get; set; }
        IPhotometricObj PhotometricObj { get; set; }
        double TiltMin { get; set; }
        double TiltMax { get; set; }
        double TiltDist { get; set; }
        double RotMin { get; set; }
        double RotMax { get; set; }
        double RotDist { get; set; }
        double LVKRotation { get; set; }
        int LumDistType { get; set; }
        int NrLampData { get; }
        ILampData get_LampData(int index);
        IReadOnlyIndexProperty<int, ILampData> LampData { get; }
        void AddLampData(ILampData pNewVal);
        void LoadFile(string bstrFilename);
        void RemoveLampData(int index);
        /// <summary>
        /// Luminance is looked up from a flux and two doubles named dC and dG; the indexed property
        /// gives the same three-key, read-only access.
        /// </summary>
        double get_Luminance(double dFlux, double dC, double dG);
        IReadOnlyIndexProperty<double, double, double, double> Luminance { get; }
        double get_PositionIndex(double H, double T, double R);
        IReadOnlyIndexProperty<double, double, double, double> PositionIndex { get; }
        int MissingValues { get; set; }
        IDataItem DataItem { get; set; }
        int index { get; set; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        /// <summary>
        /// Four heights kept as separate doubles named for C0, C90, C180 and C270, each set on its
        /// own.
        /// </summary>
        double HeightC0 { get; set; }
        double HeightC90 { get; set; }
        double HeightC180 { get; set; }
        double HeightC270 { get; set; }
        /// <summary>
        /// An int rather than a bool, so callers compare it with the values the implementation
        /// uses, not with true or false.
        /// </summary>
        int IsEmergency { get; set; }
    }
}
