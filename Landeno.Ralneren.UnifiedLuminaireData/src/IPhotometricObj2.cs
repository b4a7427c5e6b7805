/*
 * Adds a luminance table beside the existing one, plus CIMax and GIMax. The table supports
 * interpolated lookup by C and G angle, per-cell access by index, bulk get_/put_ transfer, and the
 * maximum luminance with its C and G position. Every member of IPhotometricObj is repeated, so a
 * reference of this type binds to these declarations and still converts implicitly to
 * IPhotometricObj.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using System;

    public interface IPhotometricObj2 : IPhotometricObj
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
        void get_CPlanes(out int pnPlanes, IntPtr ppPlanes);
        void put_CPlanes(int nPlanes, ref double pPlanes);
        void get_GAngles(out int pnAngles, IntPtr ppAngles);
        void put_GAngles(int nAngles, ref double pAngles);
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
        double CIMax { get; }
        double GIMax { get; }
        /// <summary>
        /// Takes the angles as doubles plus an int Interpolation choice, the same shape as get_I.
        /// The wrapper below is read-only because there is no matching setter.
        /// </summary>
        double get_Luminance(double dC, double dG, int Interpolation);
        IReadOnlyIndexProperty<double, double, int, double> Luminance { get; }
        /// <summary>
        /// Index-based access by C and G position. set_Luminance2 further down makes this pair
        /// writable, which is why Luminance2 is an IIndexProperty rather than the read-only kind.
        /// </summary>
        double get_Luminance2(int CIndex, int GIndex);
        IIndexProperty<int, int, double> Luminance2 { get; }
        void set_Luminance2(int CIndex, int GIndex, double pVal);
        /// <summary>
        /// Same bulk pattern as get_IValues and put_IValues: two counts reported on read and one
        /// total count on write. Data travels through a caller-supplied pointer, or through a ref
        /// double to a buffer's first element.
        /// </summary>
        void get_LuminanceValues(out int pnCPlanes, out int pnGAngles, IntPtr ppValues);
        void put_LuminanceValues(int nValues, ref double pValues);
        double LuminanceMax { get; }
        double CLuminanceMax { get; }
        double GLuminanceMax { get; }
    }
}
