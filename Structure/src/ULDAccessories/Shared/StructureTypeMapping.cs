using System.Collections.Generic;

namespace Structure.ULDAccessories.Shared
{
    /// <summary>
    /// Mapping of structure types to the ULD accessory file.
    /// </summary>
    public static class StructureTypeMapping
    {
        /// <summary>
        /// The LDI types of an accessory's additional texts (12 to 21 and 26 to 36), in the order they are written.
        /// </summary>
        public static List<int> AdditionalTextIds { get; } = new List<int>
        {
            12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36
        };
    }
}
