/*
 * Describes a light emitting element: its placement as position, rotation and size vectors, its
 * photometric data, tilt and rotation ranges, the lamps it holds, luminance and position-index
 * lookups, and XML and file persistence. Lamps form a counted list handled by index through
 * NrLampData, get_LampData, AddLampData and RemoveLampData. ILampData4 and later lamp interfaces
 * point back here through their LightEmittingObj property, so the two types reference each other.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using M3DToolBox;

    public interface ILightEmittingObj : IEulumdat
    {
        string Name { get; set; }
        double DimValue { get; set; }
        /// <summary>
        /// The vectors use explicit get_/set_ methods instead of properties, so each vector is read
        /// or replaced as a single tagVec3D value.
        /// </summary>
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
    }
}
