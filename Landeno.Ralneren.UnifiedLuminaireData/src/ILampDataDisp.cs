/*
 * Declares the automation-facing lamp interface: Name and Color keyed by language through
 * get_/set_ pairs and indexed properties, plain numeric properties, a get-only untyped
 * LightEmittingObj, and XML export, import, save and load.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using M3DToolBox;

    public interface ILampDataDisp
    {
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
        /// Returned as a plain object, so callers cast it themselves.
        /// </summary>
        object LightEmittingObj { get; }
        int index { get; set; }
        object ExportXML(object pXMLDoc, object pNodeParent);
        void ImportXML(object pNode);
        void SaveXMLFile(string bstrFilename);
        void LoadXMLFile(string bstrFilename);
    }
}
