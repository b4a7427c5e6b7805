/*
 * Declares the typed contract of a filter object: its ID and position, XML and file persistence, a
 * settable owning FilterController, language-keyed article text, a spectrum and a picture. The
 * spectrum travels as one _SPECTRUM value. Picture data can be read raw, for a requested size, or
 * in a PictureFormat.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IFilterObj
{
  int ID { get; set; }

  object ExportXML(object pXMLDoc, object pNodeParent);

  void ImportXML(object pNode);

  void SaveXMLFile(string bstrFilename);

  void LoadXMLFile(string bstrFilename);

  FilterController FilterController { get; set; }

  string get_ArticleNo(short langid);

  void set_ArticleNo(short langid, string pVal);

  IIndexProperty<short, string> ArticleNo { get; }

  string get_ArticleName(short langid);

  void set_ArticleName(short langid, string pVal);

  IIndexProperty<short, string> ArticleName { get; }

  string get_Description(short langid);

  void set_Description(short langid, string pVal);

  IIndexProperty<short, string> Description { get; }

  int index { get; set; }
  /// <summary>
  /// Returns the spectrum through an out struct rather than as a property, with put_Spectrum as its
  /// write counterpart.
  /// </summary>
  void get_Spectrum(out _SPECTRUM pVal);

  void put_Spectrum(_SPECTRUM newVal);

  string SpectrumName { get; set; }

  void SetPicture(string bstrURL);

  void RemovePicture();

  void SavePicture(string bstrFilename);

  byte[] get_PictureFromSize(int ulSize);

  byte[] Picture { get; }

  string PictureURL { get; }

  int PictureSize { get; }

  int HasPicture();

  /// <summary>
  /// Takes the typed PictureFormat, where the late-bound interface takes a plain int.
  /// </summary>
  object GetPictureFromSizeAsSafearray(PictureFormat format, int ulSize);

  object GetPictureAsSafearray(PictureFormat format);
}
