/*
 * Extends the late-bound filter object with the writers that IFilterObjDisp lacks. It adds set_
 * methods for article number, article name and description, and SetFilterController to write the
 * otherwise get-only FilterController. All other members are restated. Restated members hide the
 * base ones for callers typed as IFilterObjDisp2, whether or not they carry the new modifier, so
 * an implementation can satisfy both interfaces with one public member each.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IFilterObjDisp2 : IFilterObjDisp
{
  new int ID { get; set; }

  object ExportXML(object pXMLDoc, object pNodeParent);

  void ImportXML(object pNode);

  void SaveXMLFile(string bstrFilename);

  void LoadXMLFile(string bstrFilename);

  object FilterController { get; }

  IIndexProperty<short, string> ArticleNo { get; }

  string get_ArticleNo(short langid);

  IIndexProperty<short, string> ArticleName { get; }

  string get_ArticleName(short langid);

  IIndexProperty<short, string> Description { get; }

  string get_Description(short langid);

  new int index { get; set; }
  void get_Spectrum(out object pWaveLengths, out object pIntensities);

  void put_Spectrum(ref object pWaveLengths, ref object pIntensities);

  new void put_Spectrum(
      object pWaveLengths, 
      object pIntensities);

  new string SpectrumName { get; set; }

  void SetPicture(string bstrURL);

  void RemovePicture();

  void SavePicture(string bstrFilename);

  byte[] get_PictureFromSize(int ulSize);

  byte[] Picture { get; }

  string PictureURL { get; }

  int PictureSize { get; }

  int HasPicture();
  new object GetPictureFromSizeAsSafearray(
      int format, 
      int ulSize);

  new object GetPictureAsSafearray(int format);

  /// <summary>
  /// Writes the same language-keyed value that get_ArticleNo reads; the second parameter carries
  /// the text.
  /// </summary>
  void set_ArticleNo(
      short langid, 
      string _param2);

  void set_ArticleName(
      short langid, 
      string _param2);

  void set_Description(
      short langid, 
      string _param2);

  /// <summary>
  /// The only way to set the owner, since FilterController above has a getter only.
  /// </summary>
  void SetFilterController(object newVal);
}
