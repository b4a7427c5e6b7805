/*
 * Adds a single int property, IsAbsolutePhotometry, and repeats the full member list inherited
 * through ILightEmittingObjDisp7 down to ILightEmittingObjDisp. It is the widest of the
 * ILightEmittingObjDisp interfaces here. An implementing class has to supply every member, though
 * one public member can satisfy the matching declaration in each base. The photometric data itself
 * is reached through PhotometricObj, which is typed object.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using ComTypes = System.Runtime.InteropServices.ComTypes;

    public interface ILightEmittingObjDisp8 : ILightEmittingObjDisp7, ILightEmittingObjDisp6, ILightEmittingObjDisp5, ILightEmittingObjDisp4, ILightEmittingObjDisp3, ILightEmittingObjDisp2, ILightEmittingObjDisp
    {
        string Name { get; set; }
        double DimValue { get; set; }
        object Position { get; set; }
        object Rotation { get; set; }
        object Size { get; set; }
        int Shape2D { get; set; }
        /// <summary>
        /// Typed object, so the photometric data attached to this light-emitting object comes back
        /// untyped. Callers cast it to whichever photometric interface the implementation exposes.
        /// </summary>
        object PhotometricObj { get; set; }
        double TiltMin
        {
            get;
            set;
        }
        double TiltMax
        {
            get;
            set;
        }
        double TiltDist
        {
            get;
            set;
        }
        double RotMin
        {
            // RotMin, RotMax and RotDist form a second triple beside the tilt values, each
            // settable independently of the others.
            get;
            set;
        }
        double RotMax
        {
            get;
            set;
        }
        double RotDist
        {
            get;
            set;
        }
        double LVKRotation
        {
            get;
            set;
        }
        int LumDistType
        {
            get;
            set;
        }
        int NrLampData
        {
            get;
        }
        object get_LampData(int index);
        IReadOnlyIndexProperty<int, object> LampData
        {
            get;
        }
        /// <summary>
        /// AddLampData takes object, so the interface does not constrain what a lamp-data entry is.
        /// RemoveLampData takes an int index, matching the key type of get_LampData.
        /// </summary>
        void AddLampData(object pNewVal);
        void LoadFile(string bstrFilename);
        void RemoveLampData(int index);
        double get_Luminance(double dFlux, double dC, double dG);
        IReadOnlyIndexProperty<double, double, double, double> Luminance
        {
            get;
        }
        double get_PositionIndex(double H, double T, double R);
        IReadOnlyIndexProperty<double, double, double, double> PositionIndex
        {
            get;
        }
        int MissingValues
        {
            get;
            set;
        }
        object DataItem
        {
            get;
        }
        int index
        {
            get;
            set;
        }
        /// <summary>
        /// The XML document and parent node arrive as object, so the contract names no XML library.
        /// ExportXML returns an object rather than void.
        /// </summary>
        object ExportXML(object pXMLDoc, object pNodeParent);

        void ImportXML(object pNode);

        void SaveXMLFile(string bstrFilename);

        void LoadXMLFile(string bstrFilename);

        double HeightC0
        {
            get;
            set;
        }
        double HeightC90
        {
            get;
            set;
        }
        double HeightC180
        {
            get;
            set;
        }
        double HeightC270
        {
            get;
            set;
        }
        int IsEmergency
        {
            get;
            set;
        }

        void SaveFile(string bstrFilename, int format);

        byte[] SaveAsSafearray(int format);

        void LoadFromSafearray(ref object pVar);

        void LoadFromSafearray(object pVar);

        byte[] GetLVKPictureAsSafearray(int format, int Size);

        /// <summary>
        /// Display names are keyed by a short language id. Both get_ and set_ exist, so the
        /// DisplayName wrapper is the writable IIndexProperty rather than the read-only variant.
        /// </summary>
        string get_DisplayName(short langid);

        void set_DisplayName(short langid, string pVal);

        IIndexProperty<short, string> DisplayName { get; }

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

        int MaintenanceLuminaireType { get; set; }

        double ParasiticPower { get; set; }

        object get_LampSelectionData();
        void set_LampSelectionData(ref object value);
        void set_LampSelectionData(object value);
        int NrLampSelectionData { get; }

        int LampCanOverridePhotometry { get; set; }

        int LampUpdateFlags { get; set; }

        double StandbyPower { get; set; }

        double ChargingPower { get; set; }

        int ID { get; set; }

        int NrAvailableFilter { get; }

        object get_AvailableFilter(int index);

        IReadOnlyIndexProperty<int, object> AvailableFilter { get; }

        /// <summary>
        /// The only member this version adds, typed int rather than bool.
        /// </summary>
        int IsAbsolutePhotometry { get; set; }

    }
}
