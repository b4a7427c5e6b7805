/*
 * Maps each lamp type name to a pair of numeric IDs, DcId and DxId, held in a fixed table that the
 * static constructor builds once. It looks up a name by either ID, or a DcId by name; for example,
 * DcId 48 and DxId 15 both map to "LED".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    public static class LampTypeMapper
    {
        /// <summary>
        /// LampTypeId does not override Equals or GetHashCode, so a dictionary lookup with a new
        /// instance never matches; the methods below scan the entries with LINQ instead.
        /// </summary>
        internal class LampTypeId
        {
            public int DcId { get; }
            public int DxId { get; }

            public LampTypeId(int dcId, int dxId)
            {
                DcId = dcId;
                DxId = dxId;
            }
        }

        internal static Dictionary<LampTypeId, string> LampTypes { get; }

        static LampTypeMapper()
        {
            LampTypes = new Dictionary<LampTypeId, string>
            {
                {new LampTypeId(34, 1), "Incandescent lamp"},
                {new LampTypeId(35, 2), "High voltage tungsten halogen lamp"},
                {new LampTypeId(36, 3), "Low voltage tungsten halogen lamp"},
                {new LampTypeId(37, 4), "Fluorescent lamp tube - shaped T 7"},
                {new LampTypeId(38, 5), "Fluorescent lamp tube - shaped T 16"},
                {new LampTypeId(39, 6), "Fluorescent lamp tube - shaped T 26"},
                {new LampTypeId(40, 7), "Fluorescent lamp tube - shaped T 38"},
                {new LampTypeId(41, 8), "Fluorescent lamp ring - shaped"},
                {new LampTypeId(42, 9), "Compact fluorescent lamps"},
                {new LampTypeId(43, 10), "Induction lamp"},
                {new LampTypeId(44, 11), "Metal halide lamp"},
                {new LampTypeId(45, 12), "High pressure mercury vapour lamp"},
                {new LampTypeId(46, 13), "High pressure sodium vapour lamp"},
                {new LampTypeId(47, 14), "Low pressure sodium vapour lamp"},
                {new LampTypeId(48, 15), "LED"},
                {new LampTypeId(49, 16), "Other"},
                {new LampTypeId(261, 17), "halogen high voltage lamp with reflector"},
                {new LampTypeId(262, 18), "halogen low voltage lamp with reflector"},
                {new LampTypeId(263, 19), "metal halide lamp with reflector"},
                {new LampTypeId(264, 20), "OLED"}
            };
        }

        public static string GetLampTypeByDcId(int dcId)
        {
            // An unknown ID yields the default pair, whose Value is null, so null is returned.
            // SingleOrDefault would throw if two entries shared an ID, and each ID in the table is
            // distinct.
            return LampTypes.SingleOrDefault(kvp => kvp.Key.DcId == dcId).Value;
        }

        public static string GetLampTypeByDxId(int dxId)
        {
            return LampTypes.SingleOrDefault(kvp => kvp.Key.DxId == dxId).Value;
        }

        /// <summary>
        /// Matches the name ignoring case with the invariant culture, so "led" gives 48; a null or
        /// unknown name throws KeyNotFoundException.
        /// </summary>
        public static int GetDcIdByLampType(string lampType) 
        {
            var entry = LampTypes.SingleOrDefault(kvp => kvp.Value.Equals(lampType, StringComparison.InvariantCultureIgnoreCase));
            // The default KeyValuePair has a null Key, which marks a search that found nothing.
            if (entry.Key == null)
                throw new KeyNotFoundException("Unknown lamp type: " + lampType);
            return entry.Key.DcId;
        }
    }
}
