/*
 * Declares three successive contracts for a photometric object, each inheriting the one before it.
 * The second and third restate every member of their base before adding their own. A caller
 * holding the newest interface can pass it anywhere an older one is expected, because interface
 * inheritance makes each a subtype of the last. Data enters through file, XML or safe-array
 * loaders and leaves through matching savers. It is read either through indexed-property objects
 * or through get_/set_ method pairs that share their names.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Where a name here matches one declared on the base, C# hides the inherited member. A class
    /// that implements it implicitly satisfies both declarations with one body, while explicit
    /// implementation has to supply each separately.
    /// </summary>
    public interface IPhotometricObjDisp2 : IPhotometricObjDisp
    {
        string Manufacturer { get; set; }
        string Name { get; set; }
        string MeasureProtocol { get; set; }
        string URL { get; set; }
        double Eta { get; set; }
        double EtaA { get; set; }
        int Symmetry { get; set; }
        double EtaB { get; set; }
        /// <summary>
        /// Drr is offered twice: as a get_/set_ pair taking an int index, and as an
        /// IIndexProperty&lt;int, double&gt; property. Nothing in the interface binds the two, so
        /// an implementation decides how they relate and must keep them consistent.
        /// </summary>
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
        /// <summary>
        /// NrCPlanes and NrGAngles are settable counts sitting beside the per-index CPlane and
        /// GAngle accessors. The interface states no bound, so which indices are valid after a
        /// count changes is left to the implementation.
        /// </summary>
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
        double MeasureTilt { get; set; }
        /// <summary>
        /// LoadFile takes only a path, while SaveFile on the fourth interface also takes an int
        /// format, so reading and writing are not symmetric here.
        /// </summary>
        void LoadFile(string bstrFilename);
        object LightEmittingObj { get; }
        double CutoffBelow { get; }
        double CutoffAbove { get; }
        double IMax { get; }
        object LVKPicture { get; }
        /// <summary>
        /// ExportXML receives the document and parent node as object and returns object, so callers
        /// cast to whatever XML types the implementation uses. ImportXML reads back from a single
        /// node.
        /// </summary>
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        double CIMax { get; }
        double GIMax { get; }
        double get_Luminance(double dC, double dG, int Interpolation);
        IReadOnlyIndexProperty<double, double, int, double> Luminance { get; }
        double get_Luminance2(int CIndex, int GIndex);
        void set_Luminance2(int CIndex, int GIndex, double pVal);
        IIndexProperty<int, int, double> Luminance2 { get; }
        double LuminanceMax { get; }
        double CLuminanceMax { get; }
        double GLuminanceMax { get; }
    }
}
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Adds the get_IValues/set_IValues pair, which moves intensity values as one untyped object
    /// rather than cell by cell through I2.
    /// </summary>
    public interface IPhotometricObjDisp3 : IPhotometricObjDisp2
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
        double MeasureTilt { get; set; }
        void LoadFile(string bstrFilename);
        object LightEmittingObj { get; }
        double CutoffBelow { get; }
        double CutoffAbove { get; }
        double IMax { get; }
        object LVKPicture { get; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        double CIMax { get; }
        double GIMax { get; }
        double get_Luminance(double dC, double dG, int Interpolation);
        IReadOnlyIndexProperty<double, double, int, double> Luminance { get; }
        double get_Luminance2(int CIndex, int GIndex);
        void set_Luminance2(int CIndex, int GIndex, double pVal);
        IIndexProperty<int, int, double> Luminance2 { get; }
        double LuminanceMax { get; }
        double CLuminanceMax { get; }
        double GLuminanceMax { get; }
        object get_IValues();
        void set_IValues(object val);
    }
}
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Adds format-driven saving, safe-array export and import, a picture fetched as a safe array,
    /// and the get-only LampData.
    /// </summary>
    public interface IPhotometricObjDisp4 : IPhotometricObjDisp3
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
        double MeasureTilt { get; set; }
        void LoadFile(string bstrFilename);
        object LightEmittingObj { get; }
        double CutoffBelow { get; }
        double CutoffAbove { get; }
        double IMax { get; }
        object LVKPicture { get; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        double CIMax { get; }
        double GIMax { get; }
        double get_Luminance(double dC, double dG, int Interpolation);
        IReadOnlyIndexProperty<double, double, int, double> Luminance { get; }
        double get_Luminance2(int CIndex, int GIndex);
        void set_Luminance2(int CIndex, int GIndex, double pVal);
        IIndexProperty<int, int, double> Luminance2 { get; }
        double LuminanceMax { get; }
        double CLuminanceMax { get; }
        double GLuminanceMax { get; }
        object get_IValues();
        void set_IValues(object val);
        void SaveFile(string bstrFilename, int format);
        object SaveAsSafearray(int format);
        /// <summary>
        /// The two LoadFromSafearray overloads differ only by ref, which C# allows. A call written
        /// with ref reaches the first; any other call reaches the second.
        /// </summary>
        void LoadFromSafearray(ref object pVar);
        void LoadFromSafearray(object pVar);
        /// <summary>
        /// The format here is a plain int, unlike the PictureFormat enum the product interfaces use
        /// for their safe-array pictures.
        /// </summary>
        object GetLVKPictureAsSafearray(int format, int Size);
        object LampData { get; }
    }
}
