/*
 * Declares the members an item object exposes: position, rotation and size vectors, display and
 * article data, texts keyed by a short language id, ordinary and emergency light-emitting object
 * lists, and loading and saving of files, 3D models and XML. Several values come in two forms, as
 * get_/set_ methods and as an index property, and an implementation has to provide each form.
 */
using System;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface IDataItem
    {
        int Shape3D
        {
            get;
            set;
        }

        int Type
        {
            get;
            set;
        }

        /// <summary>
        /// Placement vectors have no property; each has a getter and two setters, one taking the
        /// value by ref and one by value.
        /// </summary>
        tagVec3D get_Position();

        void set_Position(ref tagVec3D newVal);

        void set_Position(tagVec3D newVal);

        tagVec3D get_Rotation();

        void set_Rotation(ref tagVec3D newVal);

        void set_Rotation(tagVec3D newVal);

        tagVec3D get_Size();

        void set_Size(ref tagVec3D newVal);

        void set_Size(tagVec3D newVal);

        int Color
        {
            get;
            set;
        }

        string get_ArticleNo(short langid);

        void set_ArticleNo(short langid, string pVal);

        IIndexProperty<short, string> ArticleNo { get; }

        string get_ArticleName(short langid);

        void set_ArticleName(short langid, string pVal);

        IIndexProperty<short, string> ArticleName { get; }

        int ArticleID
        {
            get;
            set;
        }

        string Manufacturer
        {
            get;
            set;
        }

        string get_Description(short langid);

        void set_Description(short langid, string pVal);

        IIndexProperty<short, string> Description { get; }

        /// <summary>
        /// The count pairs with the index-taking getter and the read-only index property; ordinary
        /// and emergency lists have separate counts, adders and removers.
        /// </summary>
        int NrLightEmittingObj
        {
            get;
        }

        ILightEmittingObj get_LightEmittingObj(int index);

        IReadOnlyIndexProperty<int, ILightEmittingObj> LightEmittingObj { get; }

        int NrEmergencyLightEmittingObj
        {
            get;
        }

        ILightEmittingObj get_EmergencyLightEmittingObj(int index);

        IReadOnlyIndexProperty<int, ILightEmittingObj> EmergencyLightEmittingObj { get; }

        void AddLightEmittingObj(ILightEmittingObj pNewVal);

        void AddEmergencyLightEmittingObj(ILightEmittingObj pNewVal);

        void LoadFile(string bstrFilename);

        void RemoveLightEmittingObj(int index);

        void RemoveEmergencyLightEmittingObj(int index);

        void LoadModel3D(string bstrFilename);

        void SaveModel3D(string bstrFilename);

        void SaveModel3DToStream(IStream pStream);

        int HasModel3D();

        IProduct Product
        {
            get;
            set;
        }

        int index
        {
            get;
            set;
        }

        /// <summary>
        /// XML arguments and the result are typed as object, so the compiler does not check which
        /// node types are passed.
        /// </summary>
        object ExportXML(object pXMLDoc, object pNodeParent);

        void ImportXML(object pNode);

        void SaveXMLFile(string bstrFilename);

        void LoadXMLFile(string bstrFilename);
    }
}
