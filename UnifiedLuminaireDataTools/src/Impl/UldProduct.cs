/*
 * Holds a luminaire product's values and its collections (data items, texts, default mounting
 * parameters, pictures, user properties, filter controller) and stores them through UldXml.
 * SaveToArray writes the whole product as XML bytes. LoadFile empties the collections with Dispose
 * and then lets UldXml.Read fill this same instance. Copy chains the two to build a new instance
 * from the saved bytes. IsFileReadable only searches for marker text and does not parse.
 * ProductTextContainer is the per-language entry type held in Texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl
{
    /// <summary>
    /// A luminaire product. Its file is the ULD XML document (root UnifiedLuminaireData) that
    /// <see cref="UldXml"/> writes and reads.
    /// </summary>
    public class UldProduct : IUldProduct
    {
        /// <summary>
        /// Written as the root's Version attribute. Being get-only, it is not among the Product's
        /// plain values, and Read leaves it as it is.
        /// </summary>
        public Version Version { get; } = new Version(1, 0);

        public int ArticleId { get; set; }
        public int Country { get; set; }
        public int Language { get; set; }
        public string Currency { get; set; } = string.Empty;
        public double GrossPrice { get; set; }
        public string GlobalId { get; set; } = string.Empty;
        public string Manufacturer { get; set; } = string.Empty;
        public UldMountingTypes MountingType { get; set; }
        public UldReferencePlanes ReferencePlane { get; set; }
        public LuminaireTypes Types { get; set; }
        public DateTime TimeStamp { get; set; } = new DateTime(2000, 1, 1);
        /// <summary>
        /// When false, Write leaves out the Pictures element, so a product loaded from that
        /// document has no pictures; the flag itself is saved as a plain value.
        /// </summary>
        public bool SavePictures { get; set; } = true;
        public bool UseAdvancedJointMode { get; set; }
        public UldCreatorFlag CreatorFlag { get; set; }

        /// <summary>
        /// Top-level items only; Read adds them with a null parent, and nested items live in each
        /// item's own DataItems.
        /// </summary>
        public IList<IUldDataItem> DataItems { get; } = new List<IUldDataItem>();
        public ITextContainer<IProductTextContainer> Texts { get; } = new TextContainer<IProductTextContainer, ProductTextContainer>();
        public IUldDictionary<UldMountingTypes, IMountingParameterContainer> DefaultMountingParams { get; } =
            new UldDictionary<UldMountingTypes, IMountingParameterContainer>();
        public IList<IUldPicture> Pictures { get; } = new List<IUldPicture>();
        public IUldDictionary<string, IUserProperty> UserProperties { get; } = new UldDictionary<string, IUserProperty>();
        /// <summary>
        /// Null means Write omits the FilterController element; Read sets a new controller only
        /// when the document has that element.
        /// </summary>
        public IUldFilterController FilterController { get; set; }

        /// <summary>
        /// The plane the mounting type stands on: pylon, wall, floor, working plane or ceiling, in
        /// that order; PlaneUndefined for no mounting type.
        /// </summary>
        public UldReferencePlanes GetReferencePlaneFromMountingType()
        {
            // The tests run in order and the first matching group wins. For example, WallRecessed
            // | Standing gives Wall, since the wall test comes before the floor test, and any flag
            // outside the four groups gives Ceiling.
            var m = MountingType;
            if ((m & (UldMountingTypes.PylonTop | UldMountingTypes.PylonAnnexe)) != 0) return UldReferencePlanes.Pylon;
            if ((m & (UldMountingTypes.WallMounted | UldMountingTypes.WallRecessed)) != 0) return UldReferencePlanes.Wall;
            if ((m & (UldMountingTypes.Standing | UldMountingTypes.FloorRecessed)) != 0) return UldReferencePlanes.Floor;
            if ((m & UldMountingTypes.WorkingPlane) != 0) return UldReferencePlanes.WorkingPlane;
            if (m != UldMountingTypes.None) return UldReferencePlanes.Ceiling;
            return UldReferencePlanes.PlaneUndefined;
        }

        public bool IsFileReadable(string file)
        {
            // File.Exists is false for a missing, null or empty path, so the bytes are read only
            // when there is a file.
            return File.Exists(file) && IsFileReadable(File.ReadAllBytes(file));
        }

        public bool IsFileReadable(byte[] data)
        {
            // Decodes the whole array and looks for two marker substrings anywhere in the text,
            // without parsing, so a document passing here can still make LoadFile throw; an empty
            // array gives false.
            var text = Encoding.UTF8.GetString(data);
            return text.Contains("<?xml version") && text.Contains("<" + UldXml.RootName);
        }

        public void LoadFile(string file)
        {
            LoadFile(File.ReadAllBytes(file));
        }

        /// <summary>
        /// Replaces everything the product holds by the document's content.
        /// </summary>
        public void LoadFile(byte[] data)
        {
            // Clearing first matters because Read only adds to the collections. Plain values are
            // not reset here, so one missing from the document keeps its earlier value, and a
            // document that fails partway leaves the product partly filled.
            Dispose();
            UldXml.Read(data, this);
        }

        public byte[] SaveToArray()
        {
            return UldXml.Write(this);
        }

        public IUldProduct Copy()
        {
            var copy = new UldProduct();
            // The copy holds only what the document holds, so with SavePictures false it has no
            // pictures.
            copy.LoadFile(SaveToArray());
            return copy;
        }

        /// <summary>
        /// Empties the product; it can be loaded again afterwards.
        /// </summary>
        public void Dispose()
        {
            DataItems.Clear();
            Texts.Clear();
            DefaultMountingParams.Clear();
            Pictures.Clear();
            UserProperties.Clear();
            // With the controller cleared, Write skips the FilterController element.
            FilterController = null;
        }
    }

    public class ProductTextContainer : IProductTextContainer
    {
        public string OrderNo { get; set; } = string.Empty;
        public string Assortment { get; set; } = string.Empty;
        public string Family { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string ArticleNo { get; set; } = string.Empty;
        public string ArticleName { get; set; } = string.Empty;
        public string ExtraRef { get; set; } = string.Empty;
        public string TenderText { get; set; } = string.Empty;
    }
}
