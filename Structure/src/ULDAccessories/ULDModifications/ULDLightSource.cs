/*
 * Leaf of the modification path: a lamp that a modification targets, with the id of its photometry
 * file. TryCreate succeeds only on an exact id match, and Merge keeps the single non-zero
 * photometry id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure.ULDAccessories.ULDModifications
{
    [Serializable]
    public class ULDLightSource : ULDObjectBase
    {
        public int LightSourcePhotometryId { get; set; }

        public ULDLightSource() { }

        public static bool TryCreate(LampGeometry lamp, Modification structureModification, Func<IEnumerable<File>, List<int>> fileStorageCallback, out ULDLightSource outLightSource)
        {
            outLightSource = new ULDLightSource();
            // An id of -1 falls back to the lamp's hash code.
            outLightSource.ULDId = lamp.ID;
            if (outLightSource.ULDId == -1)
            {
                outLightSource.ULDId = lamp.GetHashCode();
            }

            // On a mismatch the out value keeps its id, but callers add it only on true.
            if (structureModification.ReferenceNodeId != outLightSource.ULDId)
            {
                return false;
            }

            outLightSource.LightSourcePhotometryId = fileStorageCallback.Invoke(new File[] { lamp.PhotometryFile }).FirstOrDefault();

            return true;
        }

        public void Merge(ULDLightSource other)
        {
            if(LightSourcePhotometryId == 0 && other.LightSourcePhotometryId != 0)
            {
                LightSourcePhotometryId = other.LightSourcePhotometryId;
            }
            else if(LightSourcePhotometryId != 0 && other.LightSourcePhotometryId != 0)
            {
                throw new InvalidOperationException("LightSourceModifications could not be merged");
            }
        }
    }
}
