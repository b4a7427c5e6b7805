/*
 * Declares the top-level luminaire product: article and locale data, mounting and reference plane,
 * luminaire type, creator, texts, pictures, user properties, filters and the root list of data
 * items. Loading, saving and copying are part of the contract. The product is IDisposable, so
 * holders should dispose it when done. IUldItem supplies the Version that every product exposes.
 */
using System;
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.UserProperty;

namespace UnifiedLuminaireDataTools.Abstract
{
    public interface IUldItem
    {
        /// <summary>
        /// VersionExtensions.ToInt32 packs this as Major * 100 + Minor, so 1.3 becomes 103.
        /// </summary>
        Version Version { get; }
    }

    /// <summary>
    /// A luminaire product: texts, mounting, pictures, user properties and its tree of data items.
    /// </summary>
    public interface IUldProduct : IUldItem, IDisposable
    {
        int ArticleId { get; set; }
        int Country { get; set; }
        int Language { get; set; }
        string Currency { get; set; }
        double GrossPrice { get; set; }
        string GlobalId { get; set; }
        string Manufacturer { get; set; }
        /// <summary>
        /// UldMountingTypes is a Flags enum, so one value can combine several mounting types, e.g.
        /// 1 | 16 = 17 for surface-mounted and pendant.
        /// </summary>
        UldMountingTypes MountingType { get; set; }
        UldReferencePlanes ReferencePlane { get; set; }
        LuminaireTypes Types { get; set; }
        DateTime TimeStamp { get; set; }
        bool SavePictures { get; set; }
        bool UseAdvancedJointMode { get; set; }
        UldCreatorFlag CreatorFlag { get; set; }

        IList<IUldDataItem> DataItems { get; }
        ITextContainer<IProductTextContainer> Texts { get; }
        /// <summary>
        /// Keyed by mounting type; a combined flag value is a distinct key from its single bits.
        /// </summary>
        IUldDictionary<UldMountingTypes, IMountingParameterContainer> DefaultMountingParams { get; }
        IList<IUldPicture> Pictures { get; }
        IUldDictionary<string, IUserProperty> UserProperties { get; }
        IUldFilterController FilterController { get; set; }

        UldReferencePlanes GetReferencePlaneFromMountingType();
        /// <summary>
        /// Each readability check and each load comes as a file path overload and an in-memory byte
        /// array overload.
        /// </summary>
        bool IsFileReadable(string file);
        bool IsFileReadable(byte[] data);
        void LoadFile(string file);
        void LoadFile(byte[] data);
        byte[] SaveToArray();
        IUldProduct Copy();
    }

    public interface IProductTextContainer
    {
        string OrderNo { get; set; }
        string Assortment { get; set; }
        string Family { get; set; }
        string Description { get; set; }
        string ArticleNo { get; set; }
        string ArticleName { get; set; }
        string ExtraRef { get; set; }
        string TenderText { get; set; }
    }

    /// <summary>
    /// Where a product came from.
    /// </summary>
    public enum UldCreatorFlag
    {
        None = 0,
        Photometry = 1,
        Parser = 2,
        Import = 3,
        OptividFile = 4,
        RelumeFile = 5,
        ZumtobelRelmFile = 6,
        ThornRelmFile = 7
    }

    /// <summary>
    /// Same values as the model's _LuminaireType.
    /// </summary>
    public enum LuminaireTypes
    {
        None = 0,
        Interior = 1,
        Exterior = 2
    }
}
