/*
 * Turns one structure Modification into a record of its texts, its pictures and the photometry
 * nodes it affects, and merges such records. TryCreate applies the modification to a clone of the
 * article. It then searches down the article's data items, LEO entries, equipment and lamps for
 * the node whose id equals ReferenceNodeId, stopping at the first hit. At each level TryCreate
 * returns true only when that node or one of its children matched, and it adds only the branch
 * that leads to that node. Merge fills empty parts from another record and merges the photometry
 * branches by ULDId.
 */
using Structure.ULDAccessories.ULDModifications;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Structure.ULDAccessories
{
    [Serializable]
    public class ULDModification
    {
        public Dictionary<int, string> Name { get; set; }
        public Dictionary<int, string> Number { get; set; }
        public Dictionary<int, string> Description { get; set; }
        public List<int> PictureIds { get; set; }

        public List<ULDDataItem> Photometries { get; set; } = new List<ULDDataItem>();

        public ULDModification()
        { }

        /// <summary>
        /// Returns false when no node matches; the out value is still set in that case and holds
        /// the texts and picture ids.
        /// </summary>
        public static bool TryCreate(Article article, Modification structureModification, Func<IEnumerable<File>, List<int>> fileStorageCallback, out ULDModification uldModification)
        {
            uldModification = new ULDModification();
            // Working on the clone keeps ModifyArticle from changing the caller's article.
            var uldArticle = (Article)article.Clone();
            structureModification.ModifyArticle(uldArticle);

            uldModification.Name = structureModification.LangDepInfos.Where(x => x.InformationTypeID == (int)ObjectInformationType.Name && x.LandenoDefined == (int)LandenoDefinedType.Standard).Where(x => !string.IsNullOrWhiteSpace(x.Content)).ToDictionary(x => x.LangID, y => y.Content);
            uldModification.Number = structureModification.LangDepInfos.Where(x => x.InformationTypeID == (int)ObjectInformationType.Number && x.LandenoDefined == (int)LandenoDefinedType.Standard).Where(x => !string.IsNullOrWhiteSpace(x.Content)).ToDictionary(x => x.LangID, y => y.Content);
            uldModification.Description = structureModification.LangDepInfos.Where(x => x.InformationTypeID == (int)ObjectInformationType.Description && x.LandenoDefined == (int)LandenoDefinedType.Standard).Where(x => !string.IsNullOrWhiteSpace(x.Content)).ToDictionary(x => x.LangID, y => y.Content);
            uldModification.PictureIds = fileStorageCallback.Invoke(structureModification.Files.Where(x => x.FileCategory == (int)FileCategory.Picture));

            // A modification aimed at the article itself matches here, with no photometry branch.
            if (structureModification.ReferenceNodeId == uldArticle.ID)
            {
                return true; // EarlyMatch
            }

            foreach (var dataItem in ULDEngine.GetDataItems(uldArticle))
            {
                if (ULDDataItem.TryCreate(dataItem, structureModification, fileStorageCallback, out ULDDataItem uldDataItem))
                {
                    uldModification.Photometries.Add(uldDataItem);
                    // Only the first matching data item is recorded.
                    return true;
                }
            }

            return false;
        }

        public void Merge(ULDModification other)
        {
            // Merge expects Name, Number, Description and PictureIds to be non-null, as TryCreate
            // sets them; the parameterless constructor leaves them null.
            if(!Name.Any() && other.Name.Any())
            {
                Name = other.Name;
            }

            if (!Number.Any() && other.Number.Any())
            {
                Number = other.Number;
            }

            if (!Description.Any() && other.Description.Any())
            {
                Description = other.Description;
            }

            if (!PictureIds.Any() && other.PictureIds.Any())
            {
                PictureIds = other.PictureIds;
            }

            if(!Photometries.Any() && other.Photometries.Any())
            {
                // The other record's list is taken over by reference, not copied.
                Photometries = other.Photometries;
            }
            else if(other.Photometries.Any())
            {
                foreach (var otherDataItem in other.Photometries)
                {
                    // Items with the same ULDId are merged recursively, and the rest are appended.
                    var thisDataitem = Photometries.FirstOrDefault(x => x.ULDId == otherDataItem.ULDId);
                    if (thisDataitem != null)
                    {
                        thisDataitem.Merge(otherDataItem);
                    }
                    else
                    {
                        Photometries.Add(otherDataItem);
                    }
                }
            }
        }
    }
}
