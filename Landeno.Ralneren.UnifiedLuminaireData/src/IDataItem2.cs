/*
 * Extends the item contract with order numbers, advertisement texts, two int flags, the available
 * languages and per-language user properties. Every IDataItem member is declared again with new,
 * which hides the base declaration: code holding an IDataItem2 binds to these redeclarations,
 * while code holding an IDataItem binds to the originals. A class that implements a member once,
 * publicly, satisfies both declarations; explicit implementations can make them differ.
 */
using System;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface IDataItem2 : IDataItem
    {
        /// <summary>
        /// The redeclarations match the base signatures exactly, so no signature changes; each only
        /// adds a second interface member to implement.
        /// </summary>
        new int Shape3D
        {
            get;
            set;
        }

        new int Type
        {
            get;
            set;
        }

        new tagVec3D get_Position();

        new void set_Position(ref tagVec3D newVal);

        new void set_Position(tagVec3D newVal);

        new tagVec3D get_Rotation();

        new void set_Rotation(ref tagVec3D newVal);

        new void set_Rotation(tagVec3D newVal);

        new tagVec3D get_Size();

        new void set_Size(ref tagVec3D newVal);

        new void set_Size(tagVec3D newVal);

        new int Color
        {
            get;
            set;
        }

        new string get_ArticleNo(short langid);

        new void set_ArticleNo(short langid, string pVal);

        new IIndexProperty<short, string> ArticleNo { get; }

        new string get_ArticleName(short langid);

        new void set_ArticleName(short langid, string pVal);

        new IIndexProperty<short, string> ArticleName { get; }

        new int ArticleID
        {
            get;
            set;
        }

        new string Manufacturer
        {
            get;
            set;
        }

        new string get_Description(short langid);

        new void set_Description(short langid, string pVal);

        new IIndexProperty<short, string> Description { get; }

        new int NrLightEmittingObj
        {
            get;
        }

        new ILightEmittingObj get_LightEmittingObj(int index);

        new IReadOnlyIndexProperty<int, ILightEmittingObj> LightEmittingObj { get; }

        new int NrEmergencyLightEmittingObj
        {
            get;
        }

        new ILightEmittingObj get_EmergencyLightEmittingObj(int index);

        new IReadOnlyIndexProperty<int, ILightEmittingObj> EmergencyLightEmittingObj { get; }

        new void AddLightEmittingObj(ILightEmittingObj pNewVal);

        new void AddEmergencyLightEmittingObj(ILightEmittingObj pNewVal);

        new void LoadFile(string bstrFilename);

        new void RemoveLightEmittingObj(int index);

        new void RemoveEmergencyLightEmittingObj(int index);

        new void LoadModel3D(string bstrFilename);

        new void SaveModel3D(string bstrFilename);

        new void SaveModel3DToStream(IStream pStream);

        new int HasModel3D();

        new IProduct Product
        {
            get;
            set;
        }

        new int index
        {
            get;
            set;
        }

        new object ExportXML(object pXMLDoc, object pNodeParent);

        new void ImportXML(object pNode);

        new void SaveXMLFile(string bstrFilename);

        new void LoadXMLFile(string bstrFilename);

        /// <summary>
        /// Order number and advertisement text follow the base pattern for localized text: a
        /// get_/set_ pair taking a language id plus an index property keyed by the same short id.
        /// </summary>
        string get_OrderNo(short langid);

        void set_OrderNo(short langid, string pVal);

        IIndexProperty<short, string> OrderNo { get; }

        string get_AdvertisementText(short langid);

        void set_AdvertisementText(short langid, string pVal);

        IIndexProperty<short, string> AdvertisementText { get; }

        /// <summary>
        /// Rotatable and IncludedInMeasurement are typed int rather than bool, so the type itself
        /// does not restrict them to two values.
        /// </summary>
        int Rotatable
        {
            get;
            set;
        }

        int IncludedInMeasurement
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only and typed as object, so its element type is not fixed by this contract.
        /// </summary>
        object AvailableLanguages
        {
            get;
        }

        /// <summary>
        /// User properties are keyed by name together with language id; each entry holds a display
        /// name and a value.
        /// </summary>
        void AddUserProperty(string bstrName, short langid,
            string bstrDisplayName,
            string bstrValue);

        void RemoveUserProperty(string bstrName, short langid);

        /// <summary>
        /// Results come back through out parameters rather than a return value.
        /// </summary>
        void GetUserProperty(string bstrName, short langid,
            out string pDisplayName,
            out string pValue);
    }
}
