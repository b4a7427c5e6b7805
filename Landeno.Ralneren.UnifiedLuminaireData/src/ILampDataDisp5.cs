/*
 * Repeats every ILampDataDisp4 member unchanged and adds SpectrumName, giving automation clients
 * the member set of ILampData5 in object-typed form. Through an ILampDataDisp5 reference these
 * declarations hide the inherited ones, so one implementation can serve all five Disp interfaces.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using M3DToolBox;

    public interface ILampDataDisp5 : ILampDataDisp4, ILampDataDisp3, ILampDataDisp2, ILampDataDisp
    {
        /// <summary>
        /// Text is kept per language: langid picks the translation, and the Name indexed property
        /// gives the same access by key.
        /// </summary>
        string get_Name(short langid);
        void set_Name(short langid, string pVal);
        IIndexProperty<short, string> Name { get; }
        int NoLamps { get; set; }
        double TotalFlux { get; set; }
        double CorrectionFactor { get; set; }
        string get_Color(short langid);
        void set_Color(short langid, string pVal);
        IIndexProperty<short, string> Color { get; }
        double TotalLoad { get; set; }
        double LampLoad { get; set; }
        int ColorIndex { get; set; }
        int Dimmable { get; set; }
        /// <summary>
        /// Get-only and untyped here, while ILampData5 exposes a settable ILightEmittingObj.
        /// </summary>
        object LightEmittingObj { get; }
        int index { get; set; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        /// <summary>
        /// Whole arrays pass as single object values; the ref and by-value setters are overloads
        /// that take the same argument.
        /// </summary>
        object get_LumenMaintenanceFactors();
        void set_LumenMaintenanceFactors(ref object pVal);
        void set_LumenMaintenanceFactors(object pVal);
        object get_SurvivalFactors();
        void set_SurvivalFactors(ref object pVal);
        void set_SurvivalFactors(object pVal);
        object get_BurningTimes();
        void set_BurningTimes(ref object pVal);
        void set_BurningTimes(object pVal);
        int NrLumenMaintenanceFactors { get; }
        int NrSurvivalFactors { get; }
        int NrBurningTimes { get; }
        double get_LumenMaintenanceFactor(int index);
        void set_LumenMaintenanceFactor(int index, double pVal);
        IIndexProperty<int, double> LumenMaintenanceFactor { get; }
        double get_SurvivalFactor(int index);
        void set_SurvivalFactor(int index, double pVal);
        IIndexProperty<int, double> SurvivalFactor { get; }
        double get_BurningTime(int index);
        void set_BurningTime(int index, double pVal);
        IIndexProperty<int, double> BurningTime { get; }
        /// <summary>
        /// Looked up by burning time rather than by position, so the key is a double and the
        /// indexed form is read-only.
        /// </summary>
        double get_LumenMaintenanceFactorFromBurningTime(double dBurningTime);
        IReadOnlyIndexProperty<double, double> LumenMaintenanceFactorFromBurningTime { get; }
        double get_SurvivalFactorFromBurningTime(double dBurningTime);
        IReadOnlyIndexProperty<double, double> SurvivalFactorFromBurningTime { get; }
        double LifeTime { get; set; }
        string Manufacturer { get; set; }
        string LampType { get; set; }
        int DesignationType { get; set; }
        string Socket { get; set; }
        string Ballast { get; set; }
        double Voltage { get; set; }
        double EmergencyBallastLumenFactor { get; set; }
        int MaintenanceLampType { get; set; }
        int ArticleID { get; set; }
        int TimeStamp { get; set; }
        int LampDataSource { get; set; }
        /// <summary>
        /// ArticleNo, ArticleName and Description are stored per language like Name; ArticleID and
        /// the other ints above are not.
        /// </summary>
        string get_ArticleNo(short langid);
        void set_ArticleNo(short langid, string pVal);
        IIndexProperty<short, string> ArticleNo { get; }
        string get_ArticleName(short langid);
        void set_ArticleName(short langid, string pVal);
        IIndexProperty<short, string> ArticleName { get; }
        string get_Description(short langid);
        void set_Description(short langid, string pVal);
        IIndexProperty<short, string> Description { get; }
        double BeamAngle { get; set; }
        int RGBColor { get; set; }
        int ColorTemperature { get; set; }
        double Diameter { get; set; }
        double Length { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        string EAN { get; set; }
        double GrossPrice { get; set; }
        string Currency { get; set; }
        double LampAdaptionFactor { get; set; }
        int EvaluationPowerType { get; set; }
        double BallastLumenFactor { get; set; }
        /// <summary>
        /// An untyped object here; ILampData5 declares the same property as IPhotometricObj.
        /// </summary>
        object PhotometricObj { get; set; }
        /// <summary>
        /// Returns object while the matching indexed properties declare byte[], so the two forms
        /// give values of different static types.
        /// </summary>
        object get_PictureFromSize(int ulSize);
        IReadOnlyIndexProperty<int, byte[]> PictureFromSize { get; }
        object get_Picture(int index);
        IReadOnlyIndexProperty<int, byte[]> Picture { get; }
        string get_PictureURL(int index);
        IReadOnlyIndexProperty<int, string> PictureURL { get; }
        int get_PictureSize(int index);
        IReadOnlyIndexProperty<int, int> PictureSize { get; }
        int NrPictures { get; }
        void AddPicture(string bstrURL);
        void AddPictureFromSafearray(ref object pVar);
        void AddPictureFromSafearray(object pVar);
        void RemovePicture(int index);
        void SavePicture(int index, string bstrFilename);
        /// <summary>
        /// No count parameter: both arrays come back as objects, and the two put_Spectrum overloads
        /// take them by reference or by value, e.g. three wavelengths together with three
        /// intensities.
        /// </summary>
        void get_Spectrum(out object pWaveLengths, out object pIntensities);
        void put_Spectrum(ref object pWaveLengths, ref object pIntensities);
        void put_Spectrum(object pWaveLengths, object pIntensities);
        /// <summary>
        /// Supplies the spectrum length, which get_Spectrum does not return.
        /// </summary>
        int NrWaveLengths { get; }
        object AvailableLanguages { get; }
        string FormatIDString(short langid);
        /// <summary>
        /// A single string without langid, unlike the language-keyed Name.
        /// </summary>
        string SpectrumName { get; set; }
    }
}
