/*
 * Represents one LEO on the path to a modification's target. TryCreate first matches the LEO
 * itself by its surface id and then stores the surface's LDC file id. Otherwise it checks each
 * lamp data entry through ULDEquipment. Merge joins two records of the same LEO by merging their
 * equipment and their photometry ids.
 */
using Structure.ULDAccessories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure.ULDAccessories.ULDModifications
{
    [Serializable]
    public class ULDLeo : ULDObjectBase
    {
        public int LEOPhotometryId { get; set; }
        public List<ULDEquipment> Equipments { get; set; } = new List<ULDEquipment>();

        public ULDLeo()
        { }

        public static bool TryCreate(LEO leo, Modification structureModification, Func<IEnumerable<File>, List<int>> fileStorageCallback, out ULDLeo uldLeo)
        {
            uldLeo = new ULDLeo();
            // An id of -1 falls back to the surface's hash code.
            uldLeo.ULDId = leo.LightEmittingSurface.ID;
            if (uldLeo.ULDId == -1)
            {
                uldLeo.ULDId = leo.LightEmittingSurface.GetHashCode();
            }

            if (structureModification.ReferenceNodeId == uldLeo.ULDId)
            {
                // A value of 0 here means the callback returned no id.
                uldLeo.LEOPhotometryId = fileStorageCallback.Invoke(new File[] { leo.LightEmittingSurface.LDC }).FirstOrDefault();
                return true;
            }


            // Optional lamp data come first and the main LampData last, and null entries are
            // skipped below; the List constructor throws if LampDataOptionals is null.
            List<LampData> lampDatas = new List<LampData>(leo.LampDataOptionals);
            lampDatas.Add(leo.LampData);


            foreach (var lampData in lampDatas.Where(x => x != null))
            {
                var equipment = uldLeo.Equipments.FirstOrDefault(x => x.ULDId == lampData.Equip.ID);

                if (equipment == null)
                {
                    if (ULDEquipment.TryCreate(lampData, structureModification, fileStorageCallback, out ULDEquipment uldEquipment))
                    {
                        uldLeo.Equipments.Add(uldEquipment);

                        // Returns on the first match, so at most one equipment is added.
                        return true;
                    }
                }
                else
                {
                    if (ULDLightSource.TryCreate(lampData.Lamp, structureModification, fileStorageCallback, out ULDLightSource lightSource))
                    {
                        equipment.LightSources.Add(lightSource);

                        return true;
                    }
                }
            }

            return false;
        }

        public void Merge(ULDLeo other)
        {
            // Equipment with an equal ULDId merges recursively, so ULDEquipment.Merge may throw
            // InvalidOperationException from below.
            if (!Equipments.Any() && other.Equipments.Any())
            {
                Equipments = other.Equipments;
            }
            else if (other.Equipments.Any())
            {
                foreach (var otherEquipment in other.Equipments)
                {
                    var thisEquipment = Equipments.FirstOrDefault(x => x.ULDId == otherEquipment.ULDId);
                    if (thisEquipment != null)
                    {
                        thisEquipment.Merge(otherEquipment);
                    }
                    else
                    {
                        Equipments.Add(otherEquipment);
                    }
                }
            }

            // 0 counts as unset. Example: 5 and 0 give 5, 5 and 5 stay 5, and 5 and 6 throw
            // UldUserdefinedPropertyAccessoryException.
            if (LEOPhotometryId == 0 && other.LEOPhotometryId != 0)
            {
                LEOPhotometryId = other.LEOPhotometryId;
            }
            else if (LEOPhotometryId != 0 && other.LEOPhotometryId != 0)
            {
                if(LEOPhotometryId != other.LEOPhotometryId)
                {
                    throw new UldUserdefinedPropertyAccessoryException("LEOModifications could not be merged");
                }
            }
        }
    }
}
