/*
 * Records the path from one data item down to the node a modification targets, and merges such
 * records. TryCreate identifies the item by its geometry id and tries each LEO in turn. A match
 * goes into EmergencyLeos or Leos depending on the surface's Emergency flag. Merge combines two
 * records level by level using ULDId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure.ULDAccessories.ULDModifications
{
    [Serializable]
    public class ULDDataItem : ULDObjectBase
    {
        public List<ULDLeo> Leos { get; set; } = new List<ULDLeo>();
        public List<ULDLeo> EmergencyLeos { get; set; } = new List<ULDLeo>();

        public ULDDataItem()
        { }

        public static bool TryCreate(DataItem dataItem, Modification uldModification, Func<IEnumerable<File>, List<int>> fileStorageCallback, out ULDDataItem uldDataItem)
        {
            uldDataItem = new ULDDataItem();

            // An id of -1 is replaced by the geometry's hash code so the item still gets an id;
            // every level uses the same rule.
            uldDataItem.ULDId = dataItem.Geo.ID;
            if (uldDataItem.ULDId == -1)
            {
                uldDataItem.ULDId = dataItem.Geo.GetHashCode();
            }

            // Matching the item itself returns true with both lists empty.
            if (uldModification.ReferenceNodeId == uldDataItem.ULDId)
            {
                return true;
            }

            foreach (var leo in dataItem.LEOList)
            {
                // Both branches call ULDLeo.TryCreate in the same way and differ only in the
                // target list.
                if (leo.LightEmittingSurface.Emergency)
                {
                    if (ULDLeo.TryCreate(leo, uldModification, fileStorageCallback, out ULDLeo uldLeo))
                    {
                        uldDataItem.EmergencyLeos.Add(uldLeo);
                        // The search stops at the first matching LEO.
                        return true;
                    }
                }
                else
                {
                    if (ULDLeo.TryCreate(leo, uldModification, fileStorageCallback, out ULDLeo uldLeo))
                    {
                        uldDataItem.Leos.Add(uldLeo);
                        return true;
                    }
                }
            }

            // ULDModification.TryCreate adds the item only when this returns true.
            return false;
        }

        public void Merge(ULDDataItem other)
        {
            // An empty list takes over the other's list; otherwise entries with equal ULDId merge
            // and new ones are appended. EmergencyLeos follow the same rule.
            if (!Leos.Any() && other.Leos.Any())
            {
                Leos = other.Leos;
            }
            else if(other.Leos.Any())
            {
                foreach (var otherLeo in other.Leos)
                {
                    var thisLeo = Leos.FirstOrDefault(x => x.ULDId == otherLeo.ULDId);
                    if (thisLeo != null)
                    {
                        thisLeo.Merge(otherLeo);
                    }
                    else
                    {
                        Leos.Add(otherLeo);
                    }
                }
            }

            if (!EmergencyLeos.Any() && other.EmergencyLeos.Any())
            {
                EmergencyLeos = other.EmergencyLeos;
            }
            else if (other.EmergencyLeos.Any())
            {
                foreach (var otherEmergencyLeo in other.EmergencyLeos)
                {
                    var thisLeo = EmergencyLeos.FirstOrDefault(x => x.ULDId == otherEmergencyLeo.ULDId);
                    if (thisLeo != null)
                    {
                        thisLeo.Merge(otherEmergencyLeo);
                    }
                    else
                    {
                        EmergencyLeos.Add(otherEmergencyLeo);
                    }
                }
            }
        }
    }
}
