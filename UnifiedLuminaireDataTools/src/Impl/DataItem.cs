/*
 * Supplies the plain in-memory data item, its text record and its rotation parameters. UldDataItem
 * records the product passed to its constructor and otherwise starts with empty lists, fresh
 * vectors, a new colour, empty strings and default enum values; Parent stays null until a caller
 * sets it. RotateParams builds exactly three independent axis records, one per axis.
 */
using System.Collections.Generic;
using System.Linq;
using M3DToolBox.Impl;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.MathTypes;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    public class UldDataItem : IUldDataItem
    {
        /// <summary>
        /// Only Product is set; adding this item to a parent's DataItems list does not fill Parent,
        /// so callers set it themselves.
        /// </summary>
        public UldDataItem(IUldProduct product)
        {
            Product = product;
        }

        public ITextContainer<IDataItemTextContainer> Texts { get; } = new TextContainer<IDataItemTextContainer, DataItemTextContainer>();
        public IList<IUldDataItem> DataItems { get; } = new List<IUldDataItem>();
        public IList<IUldLightEmittingObject> LightEmittingObjs { get; } = new List<IUldLightEmittingObject>();
        public IList<IUldLightEmittingObject> EmergencyLightEmittingObjs { get; } = new List<IUldLightEmittingObject>();

        /// <summary>
        /// Each vector is a separate instance; the M3D set is independent of Size, Position and
        /// Rotation, and nothing here keeps the two sets in step.
        /// </summary>
        public Vector3D Size { get; } = new Vector3D();
        public Vector3D Position { get; } = new Vector3D();
        public Vector3D Rotation { get; } = new Vector3D();
        public Vector3D SizeM3D { get; } = new Vector3D();
        public Vector3D PositionM3D { get; } = new Vector3D();
        public Vector3D RotationM3D { get; } = new Vector3D();

        public Shape3dCodes Shape { get; set; }
        public DataItemType Type { get; set; }
        public IRgbColor Color { get; } = new RgbColor();
        public int ArticleId { get; set; }
        public string Manufacturer { get; set; } = string.Empty;
        public bool IsRotatable { get; set; }
        public bool IsIncludedInMeasurement { get; set; }
        public IUldDictionary<string, IUserProperty> UserProperties { get; } = new UldDictionary<string, IUserProperty>();

        /// <summary>
        /// No initializer, so Model3D is null until assigned, unlike M3DName, which starts empty.
        /// </summary>
        public M3dDescr Model3D { get; set; }
        public string M3DName { get; set; } = string.Empty;
        public IRotateParams RotateParams { get; } = new RotateParams();
        public JointRotationOrder RotationOrder { get; set; }
        public bool UseAdvancedJointMode { get; set; }

        public IUldDataItem Parent { get; set; }
        public IUldProduct Product { get; set; }
    }

    public class DataItemTextContainer : IDataItemTextContainer
    {
        public string ArticleNo { get; set; } = string.Empty;
        public string ArticleName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string OrderNo { get; set; } = string.Empty;
        public string TenderText { get; set; } = string.Empty;
    }

    public class RotateParams : IRotateParams
    {
        /// <summary>
        /// Select runs the lambda once per index, so the three entries are distinct objects, and
        /// changing the X axis leaves Y and Z alone.
        /// </summary>
        public IList<IAxisRotateParams> AxisParams { get; } =
            Enumerable.Range(0, 3).Select(_ => (IAxisRotateParams)new AxisRotateParams()).ToList();
    }

    /// <summary>
    /// All limits start at 0 and IsRotatable at false; no check here keeps Min &lt;= Default &lt;=
    /// Max or Step positive.
    /// </summary>
    public class AxisRotateParams : IAxisRotateParams
    {
        public bool IsRotatable { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Step { get; set; }
        public double Default { get; set; }
    }
}
