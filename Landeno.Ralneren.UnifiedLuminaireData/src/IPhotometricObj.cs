/*
 * Declares a photometric data object: descriptive strings, a table of values indexed by C-plane
 * and G-angle position, half-value angles, maxima and cutoffs, and file, XML and picture input and
 * output. Table sizes and contents can be set one element at a time through get_/set_ pairs. They
 * can also be moved in bulk through get_/put_ methods that carry counts and raw double buffers.
 * LightEmittingObj links back to a light-emitting object; it is typed ILightEmittingObj and can be
 * set.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using System;

    public interface IPhotometricObj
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
        ILightEmittingObj LightEmittingObj
        {
            get;
            set;
        }
        /// <summary>
        /// The count comes back through the out parameter, and the data goes through an IntPtr the
        /// caller supplies. The put_ form passes ref double, a reference to one double, so a buffer
        /// is handed over as its first element with the count alongside.
        /// </summary>
        void get_CPlanes(out int pnPlanes, IntPtr ppPlanes);
        void put_CPlanes(int nPlanes, ref double pPlanes);
        void get_GAngles(out int pnAngles, IntPtr ppAngles);
        void put_GAngles(int nAngles, ref double pAngles);
        /// <summary>
        /// get_IValues reports two counts, C-planes and G angles, while put_IValues takes a single
        /// total, so on write the caller passes the flat length of the whole table.
        /// </summary>
        void get_IValues(out int pnCPlanes, out int pnGAngles, IntPtr ppValues);
        void put_IValues(int nValues, ref double pValues);
        void get_HalfValueAngles(out int pnAngles, IntPtr ppAngles);
        void put_HalfValueAngles(int nAngles, ref double pAngles);
        double CutoffBelow { get; }
        double CutoffAbove { get; }
        double IMax { get; }

        byte[] LVKPicture { get; }

        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
    }
}
