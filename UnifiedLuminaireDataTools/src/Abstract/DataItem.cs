/*
 * Declares the contract for one node of a product's part tree. A data item holds its texts, child
 * data items, separate lists of normal and emergency light-emitting objects, geometry vectors, 3D
 * model settings and per-axis rotation limits, along with links to its parent item and owning
 * product. IRotateParams groups three IAxisRotateParams, and DataItemType tells furniture parts
 * from luminaire parts.
 */
using System.Collections.Generic;
using M3DToolBox.Impl;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.UserProperty;

namespace UnifiedLuminaireDataTools.Abstract.DataItem
{
    /// <summary>
    /// One part of a product: a luminaire part (with light-emitting objects) or furniture, with its
    /// geometry in metres and degrees, and nested parts.
    /// </summary>
    public interface IUldDataItem
    {
        ITextContainer<IDataItemTextContainer> Texts { get; }
        /// <summary>
        /// Child parts are added to this get-only list; the list itself cannot be swapped for
        /// another through the interface.
        /// </summary>
        IList<IUldDataItem> DataItems { get; }
        IList<IUldLightEmittingObject> LightEmittingObjs { get; }
        /// <summary>
        /// Emergency objects are kept in their own list rather than mixed into LightEmittingObjs.
        /// </summary>
        IList<IUldLightEmittingObject> EmergencyLightEmittingObjs { get; }

        /// <summary>
        /// These vectors are get-only, so the vector instances an implementation holds cannot be
        /// replaced through this interface.
        /// </summary>
        Vector3D Size { get; }
        Vector3D Position { get; }
        Vector3D Rotation { get; }
        Vector3D SizeM3D { get; }
        Vector3D PositionM3D { get; }
        Vector3D RotationM3D { get; }

        Shape3dCodes Shape { get; set; }
        DataItemType Type { get; set; }
        IRgbColor Color { get; }
        int ArticleId { get; set; }
        string Manufacturer { get; set; }
        bool IsRotatable { get; set; }
        bool IsIncludedInMeasurement { get; set; }
        IUldDictionary<string, IUserProperty> UserProperties { get; }

        M3dDescr Model3D { get; set; }
        string M3DName { get; set; }
        IRotateParams RotateParams { get; }
        JointRotationOrder RotationOrder { get; set; }
        bool UseAdvancedJointMode { get; set; }

        IUldDataItem Parent { get; set; }
        IUldProduct Product { get; set; }
    }

    public interface IDataItemTextContainer
    {
        string ArticleNo { get; set; }
        string ArticleName { get; set; }
        string Description { get; set; }
        string OrderNo { get; set; }
        string TenderText { get; set; }
    }

    /// <summary>
    /// Rotate parameters of the X, Y and Z axis (index 0, 1, 2).
    /// </summary>
    public interface IRotateParams
    {
        /// <summary>
        /// Holds one entry per axis, so code reading index 2 relies on at least three entries being
        /// present.
        /// </summary>
        IList<IAxisRotateParams> AxisParams { get; }
    }

    public interface IAxisRotateParams
    {
        bool IsRotatable { get; set; }
        double Min { get; set; }
        double Max { get; set; }
        double Step { get; set; }
        double Default { get; set; }
    }

    public enum DataItemType
    {
        Furniture = 0,
        Luminaire = 1
    }
}
