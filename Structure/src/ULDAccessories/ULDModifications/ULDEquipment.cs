/*
 * Represents one equipment on the path to a modification's target: either the equipment itself,
 * carrying its photometry file id, or one of its lamps. ULDLeo calls TryCreate for each lamp data
 * entry, and Merge joins two records of the same equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure.ULDAccessories.ULDModifications
{
    [Serializable]
    public class ULDEquipment : ULDObjectBase
    {
        public int EquipmentPhotometryId { get; set; }
        public List<ULDLightSource> LightSources { get; set; } = new List<ULDLightSource>();

        public ULDEquipment()
        { }

        public static bool TryCreate(LampData lampData, Modification structureModification, Func<IEnumerable<File>, List<int>> fileStorageCallback, out ULDEquipment equipment)
        {
            equipment = new ULDEquipment();
            // An id of -1 falls back to the equipment's hash code.
            equipment.ULDId = lampData.Equip.ID;
            if (equipment.ULDId == -1)
            {
                equipment.ULDId = lampData.Equip.GetHashCode();
            }

            if (structureModification.ReferenceNodeId == equipment.ULDId)
            {
                // FirstOrDefault yields 0 when the callback returns no ids, and Merge reads 0 as
                // unset.
                equipment.EquipmentPhotometryId = fileStorageCallback.Invoke(new Structure.File[] { lampData.Equip.PhotometryFile }).FirstOrDefault();
                return true;
            }

            // Only the lamp in this lamp data is tried, so false means nothing under this
            // equipment matched.
            if (ULDLightSource.TryCreate(lampData.Lamp, structureModification, fileStorageCallback, out ULDLightSource lightSource))
            {
                equipment.LightSources.Add(lightSource);
                return true;
            }

            return false;
        }

        public void Merge(ULDEquipment other)
        {
            // Light sources merge by ULDId, as at the other levels.
            if (!LightSources.Any() && other.LightSources.Any())
            {
                LightSources = other.LightSources;
            }
            else if (other.LightSources.Any())
            {
                foreach (var otherLightSource in other.LightSources)
                {
                    var thisLightSource = LightSources.FirstOrDefault(x => x.ULDId == otherLightSource.ULDId);
                    if (thisLightSource != null)
                    {
                        thisLightSource.Merge(otherLightSource);
                    }
                    else
                    {
                        LightSources.Add(otherLightSource);
                    }
                }
            }

            // Example: 0 merged with 7 gives 7, and 7 merged with 0 keeps 7.
            if(EquipmentPhotometryId == 0 && other.EquipmentPhotometryId != 0)
            {
                EquipmentPhotometryId = other.EquipmentPhotometryId;
            }
            else if(EquipmentPhotometryId != 0 && other.EquipmentPhotometryId != 0)
            {
                throw new InvalidOperationException("EquipmentModifications could not be merged");
            }
        }
    }
}
