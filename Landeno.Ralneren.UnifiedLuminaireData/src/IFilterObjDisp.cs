/*
 * Declares the late-bound view of a filter object. Its FilterController is read-only and typed as
 * object. Language-keyed text has only get_ methods, next to IIndexProperty twins. The spectrum is
 * split into wavelengths and intensities passed as two objects, and picture formats are plain
 * ints.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IFilterObjDisp
{
  int ID { get; set; }

  object ExportXML(object pXMLDoc, object pNodeParent);

  void ImportXML(object pNode);

  void SaveXMLFile(string bstrFilename);

  void LoadXMLFile(string bstrFilename);

  object FilterController { get; }

  /// <summary>
  /// No set_ method is declared for this text, so writing is only possible through the
  /// IIndexProperty indexer, whose contract includes a setter.
  /// </summary>
  IIndexProperty<short, string> ArticleNo { get; }

  string get_ArticleNo(short langid);

  IIndexProperty<short, string> ArticleName { get; }

  string get_ArticleName(short langid);

  IIndexProperty<short, string> Description { get; }

  string get_Description(short langid);

  int index { get; set; }
  /// <summary>
  /// Wavelengths and intensities come back as two separate objects rather than one struct; their
  /// lengths are not tied together by the signature.
  /// </summary>
  void get_Spectrum(out object pWaveLengths, out object pIntensities);

  void put_Spectrum(ref object pWaveLengths, ref object pIntensities);

  void put_Spectrum(object pWaveLengths, object pIntensities);

  string SpectrumName { get; set; }

  void SetPicture(string bstrURL);

  void RemovePicture();

  void SavePicture(string bstrFilename);

  byte[] get_PictureFromSize(int ulSize);

  byte[] Picture { get; }

  string PictureURL { get; }

  int PictureSize { get; }

  int HasPicture();

  object GetPictureFromSizeAsSafearray(int format, int ulSize);

  object GetPictureAsSafearray(int format);
}
