/*
 * Describes a luminaire article as a serializable structure node. Identity and dates are plain
 * fields, and the geometry tree, groups and regions are lists. Values such as the update GUID,
 * EAN, name and number are entries in the base node's information lists, and the properties backed
 * by them read and write through the BasicObject helpers instead of holding their own fields.
 * Clone copies the whole graph through binary serialization.
 */
using StructureEnums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// A luminaire article: its info record, geometry tree, mounting, groups, design categories,
    /// regions and LUMsearch applications.
    /// </summary>
    [Serializable]
    public class Article : BasicFilesObject, ICloneable
    {
        public Article()
        {
            // Every article is tagged with the article node type on construction.
            NodeType = (int)NodeTypes.Article;
        }

        /// <summary>
        /// Stays -1 until an info record is assigned.
        /// </summary>
        public int ArticleInfoID { get; set; } = -1;

        public string InternalIdentifier { get; set; }

        public string Manufacturer { get; set; }

        public DateTime TimeStamp { get; set; }

        public DateTime LastModified { get; set; }

        /// <summary>
        /// Article status flags (<see cref="ArticleStatus"/>).
        /// </summary>
        public int Status { get; set; }

        public string ApplianceClass { get; set; }

        public string IkRating { get; set; }

        public bool LinkOnly { get; set; }

        /// <summary>
        /// Stored as an information entry of its type; reading gives an empty string when no entry
        /// exists, and writing adds an entry when needed.
        /// </summary>
        public string UpdateGUID
        {
            get => GetLandenoDefinedInfoValue(InfoTypes.UpdateGUID, string.Empty);
            set => SetLandenoDefinedInfoValue(InfoTypes.UpdateGUID, value);
        }

        /// <summary>
        /// The EAN lives in the GTIN information entry.
        /// </summary>
        public string Ean
        {
            get => GetLandenoDefinedInfoValue(InfoTypes.GTIN, string.Empty);
            set => SetLandenoDefinedInfoValue(InfoTypes.GTIN, value);
        }

        public List<Geometry> Geometries { get; set; } = new List<Geometry>();

        public List<GeometryCombi> GeometryCombis { get; set; } = new List<GeometryCombi>();

        public List<GeometryCombiOptional> GeometryCombiOptionals { get; set; } = new List<GeometryCombiOptional>();

        public List<GeometryOptional> GeometryOptionals { get; set; } = new List<GeometryOptional>();

        public Mounting MountingNode { get; set; }

        public MountingOptional MountingOptionalsNode { get; set; }

        public List<Group> Groups { get; set; } = new List<Group>();

        public List<DesignCategory> DesignCategories { get; set; } = new List<DesignCategory>();

        public List<Region> Regions { get; set; } = new List<Region>();

        public List<LUMsearchApplication> LUMSearchApplications { get; set; } = new List<LUMsearchApplication>();

        public string GetName(int langID)
        {
            // Empty when the article has no name entry.
            return GetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
        }

        public string GetNumber(int langID)
        {
            return GetLandenoDefinedLDIString(LanguageDependentInfoTypes.Number, langID);
        }

        /// <summary>
        /// All lamps in the article's geometry tree: its geometries, combis, optionals and the channels of its modules.
        /// </summary>
        public IEnumerable<LampGeometry> GetLamps()
        {
            // Only the LampGeometry items of the flattened tree are returned, and lazily.
            return GeometryCombi.Flatten(Geometries, GeometryCombis, GeometryCombiOptionals, GeometryOptionals).OfType<LampGeometry>();
        }

        /// <summary>
        /// Deep copy through binary serialization.
        /// </summary>
        public object Clone()
        {
            using (var memoryStream = new System.IO.MemoryStream())
            {
                // Every object reachable from the article must be marked serializable, or
                // Serialize throws.
                var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, this);
                // Rewinds the stream so that Deserialize reads from the start of what was just
                // written.
                memoryStream.Position = 0;
                return binaryFormatter.Deserialize(memoryStream);
            }
        }
    }
}
