/*
 * Adds file saving, byte-array style save and load, a picture export that takes a PictureFormat,
 * and a settable ILampData link. The rest repeats IPhotometricObj2 and IPhotometricObj member for
 * member. Unlike in the light-emitting object interfaces, SaveAsSafearray and
 * GetLVKPictureAsSafearray return object here instead of byte[], so callers must cast the result.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using System;

    public interface IPhotometricObj3 : IPhotometricObj2, IPhotometricObj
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
        double get_Luminance(double dC, double dG, int Interpolation);
        IReadOnlyIndexProperty<double, double, int, double> Luminance { get; }
        double get_Luminance2(int CIndex, int GIndex);
        IIndexProperty<int, int, double> Luminance2 { get; }
        void set_Luminance2(int CIndex, int GIndex, double pVal);
        void get_LuminanceValues(out int pnCPlanes, out int pnGAngles, IntPtr ppValues);
        void put_LuminanceValues(int nValues, ref double pValues);
        double LuminanceMax { get; }
        double CLuminanceMax { get; }
        double GLuminanceMax { get; }

        /// <summary>
        /// IPhotometricObj and IPhotometricObj2 have no SaveFile, so code that writes a file with a
        /// chosen int format must hold an IPhotometricObj3 reference.
        /// </summary>
        void SaveFile(string bstrFilename, int format);

        object SaveAsSafearray(int format);

        /// <summary>
        /// The two overloads differ only in ref. The ref form takes a variable and the plain form
        /// takes a value, both typed object.
        /// </summary>
        void LoadFromSafearray(ref object pVar);
        void LoadFromSafearray(object pVar);

        /// <summary>
        /// format is a PictureFormat here rather than the int used by the light-emitting object
        /// interfaces; Size stays an int.
        /// </summary>
        object GetLVKPictureAsSafearray(PictureFormat format, int Size);

        /// <summary>
        /// Read-write and typed ILampData, whereas the light-emitting object interfaces hold lamp
        /// data as a list of object entries.
        /// </summary>
        ILampData LampData { get; set; }
    }
}
