/*
 * Repeats every ILampData4 member with the same signatures and adds SpectrumName, so an ILampData5
 * reference exposes the whole lamp record in one place while hiding the inherited declarations.
 * Because the signatures match, one implementation member can serve ILampData4 and ILampData5
 * alike.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using M3DToolBox;

    public interface ILampData5 : ILampData4, ILampData3, ILampData2, ILampData
    {
        /// <summary>
        /// The langid argument chooses the translation; the Name indexed property gives the same
        /// access by key.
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
        /// Settable and typed as ILightEmittingObj, hiding the get-only object member of ILampData2
        /// and ILampData3.
        /// </summary>
        ILightEmittingObj LightEmittingObj { get; set; }
        int index { get; set; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
        /// <summary>
        /// The count comes back through pnValues and the values through the native address
        /// ppValues; the put_ form reads nValues doubles, starting at the one passed by reference.
        /// </summary>
        void get_LumenMaintenanceFactors(out int pnValues, nint ppValues);
        void put_LumenMaintenanceFactors(int nValues, ref double pValues);
        void get_SurvivalFactors(out int pnValues, nint ppValues);
        void put_SurvivalFactors(int nValues, ref double pValues);
        void get_BurningTimes(out int pnValues, nint ppValues);
        void put_BurningTimes(int nValues, ref double pValues);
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
        /// Keyed by a burning-time value instead of a position, so the key is a double and the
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
        IPhotometricObj PhotometricObj { get; set; }
        /// <summary>
        /// Picture bytes, URLs and sizes can only be read; content enters through AddPicture or
        /// AddPictureFromSafearray, whose ref and by-value overloads take the same object argument.
        /// </summary>
        byte[] get_PictureFromSize(int ulSize);
        IReadOnlyIndexProperty<int, byte[]> PictureFromSize { get; }
        byte[] get_Picture(int index);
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
        /// Wavelengths are ints and intensities doubles, both sized by the single count; e.g.
        /// nValues 4 means four of each.
        /// </summary>
        void get_Spectrum(out int pnValues, nint ppWaveLengths, nint ppIntensities);
        void put_Spectrum(int nValues, ref int pWaveLengths, ref double pIntensities);
        int NrWaveLengths { get; }
        object AvailableLanguages { get; }
        string FormatIDString(short langid);
        /// <summary>
        /// Text label for the spectrum; unlike Name it takes no langid, so one string serves every
        /// language.
        /// </summary>
        string SpectrumName { get; set; }
    }
}
