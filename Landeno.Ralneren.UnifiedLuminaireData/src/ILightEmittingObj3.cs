/*
 * Declares the third revision of the light-emitting object contract. It extends ILightEmittingObj2
 * with placement, photometry, lamp data, luminance lookup, XML and binary persistence, display
 * names and maintenance data. Several values are exposed twice: once as a get_ method with
 * arguments and once as a read-only index property with the same argument types, so an
 * implementation has to keep both paths in agreement. Members re-declared with new hide the base
 * interface's members of the same name.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface ILightEmittingObj3 : ILightEmittingObj2
    {
        string Name { get; set; }
        double DimValue { get; set; }

        /// <summary>
        /// Position, rotation and size are explicit get_/set_ method pairs rather than properties,
        /// and each passes a tagVec3D.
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
        /// <summary>
        /// The new modifier hides the inherited members with the same signature, so an
        /// implementation can bind these separately through explicit interface implementation.
        /// </summary>
        new object ExportXML(object pXMLDoc, object pNodeParent);
        new void ImportXML(object pNode);
        new void SaveXMLFile(string bstrFilename);
        new void LoadXMLFile(string bstrFilename);

        double HeightC0 { get; set; }
        double HeightC90 { get; set; }
        double HeightC180 { get; set; }
        double HeightC270 { get; set; }

        int IsEmergency { get; set; }
        void SaveFile(string bstrFilename, int format);
        byte[] SaveAsSafearray(int format);
        /// <summary>
        /// The two overloads differ only in whether the argument is passed by ref.
        /// </summary>
        void LoadFromSafearray(ref object pVar);
        void LoadFromSafearray(object pVar);
        byte[] GetLVKPictureAsSafearray(PictureFormat format, int Size);
        new string get_DisplayName(short langid);
        new void set_DisplayName(short langid, string pVal);
        new IIndexProperty<short, string> DisplayName { get; }

        /// <summary>
        /// Interval arrays are read through an out count plus a raw pointer, and written through an
        /// explicit count plus a ref to a double.
        /// </summary>
        void get_LuminaireMaintenanceIntervals(out int pnValues, System.IntPtr ppValues);
        void put_LuminaireMaintenanceIntervals(int nValues, ref double pValues);
        int NrLuminaireMaintenanceIntervals { get; }
        void get_LuminaireMaintenanceFactors(int environmentCondition, out int pnValues, System.IntPtr ppValues);
        void put_LuminaireMaintenanceFactors(int environmentCondition, int nValues, ref double pValues);
        int NrLuminaireMaintenanceFactors { get; }
        double get_LuminaireMaintenanceFactor(int environmentCondition, double maintenanceInterval);
        IReadOnlyIndexProperty<int, double, double> LuminaireMaintenanceFactor { get; }
    }

}
