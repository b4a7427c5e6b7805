/*
 * Extends IDataItem2 with position, rotation and size exposed as read-write properties instead of
 * getter and setter methods. As in IDataItem2, every inherited member is declared again with new,
 * so each name now exists on three interface levels and an implementing class must satisfy all of
 * them. A single public member covers all three at once, while explicit implementations let each
 * level answer differently.
 */
using System;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface IDataItem3 : IDataItem2
    {
        /// <summary>
        /// These redeclarations copy the IDataItem2 signatures unchanged, including the by-ref and
        /// by-value setter overloads.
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

        /// <summary>
        /// SaveModel3DToStream takes an IStream, so a 3D model can be saved to a stream as well as
        /// to a file name.
        /// </summary>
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
        /// The members first added in IDataItem2 are hidden here as well, so they too need
        /// satisfying at two levels.
        /// </summary>
        new string get_OrderNo(short langid);

        new void set_OrderNo(short langid, string pVal);

        new IIndexProperty<short, string> OrderNo { get; }

        new string get_AdvertisementText(short langid);

        new void set_AdvertisementText(short langid, string pVal);

        new IIndexProperty<short, string> AdvertisementText { get; }

        new int Rotatable
        {
            get;
            set;
        }

        new int IncludedInMeasurement
        {
            get;
            set;
        }

        new object AvailableLanguages
        {
            get;
        }

        /// <summary>
        /// User property methods keep their name and language id keys and their out-parameter
        /// results from IDataItem2.
        /// </summary>
        new void AddUserProperty(string bstrName, short langid,
            string bstrDisplayName,
            string bstrValue);

        new void RemoveUserProperty(string bstrName, short langid);

        new void GetUserProperty(string bstrName, short langid,
            out string pDisplayName,
            out string pValue);

        /// <summary>
        /// The M3D properties sit beside the get_Position, get_Rotation and get_Size method
        /// families rather than replacing them; this contract does not tie the two together, so
        /// whether they share one stored vector depends on the implementation.
        /// </summary>
        tagVec3D PositionM3D
        {
            get;
            set;
        }

        /// <summary>
        /// Same pattern as PositionM3D, for the rotation vector.
        /// </summary>
        tagVec3D RotationM3D
        {
            get;
            set;
        }

        tagVec3D SizeM3D
        {
            get;
            set;
        }
    }
}
