using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UldExtensions.Product
{
    /// <summary>
    /// Extension methods for querying the mounting type of a Dialaux object
    /// </summary>
    public static class MountingTypeExtensions
    {
        /// <summary>
        /// Determine if the product can be floor mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if floor mounted is set; otherwise <c>false</c></returns>
        public static bool IsFloorMounted(this IProductDisp6 uld)
        {
            // The constant is the receiver, so this is true only when every bit of the product's
            // value lies inside MOUNTTYPE_FLOOR. A value of 0 always gives true. The cast is
            // required because HasFlag throws ArgumentException for a different enum type.
            return MountingType.MOUNTTYPE_FLOOR.HasFlag((MountingType) uld.MountingType);
        }

        /// <summary>
        /// Determine if the product can be wall mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if wall mounted is set; otherwise <c>false</c></returns>
        public static bool IsWallMounted(this IProductDisp6 uld)
        {
            // Same subset rule as IsFloorMounted: true only when all set bits lie inside
            // MOUNTTYPE_WALL, and true for 0.
            return MountingType.MOUNTTYPE_WALL.HasFlag((MountingType)uld.MountingType);
        }

        /// <summary>
        /// Determine if the product can be ceiling mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if ceiling mounted (recessed/continously/suspended) is set; otherwise <c>false</c></returns>
        public static bool IsCeillingMounted(this IProductDisp6 uld)
        {
            // True when the product's bits are any mix of bits inside MOUNTTYPE_CEILING_ANY and
            // nothing else, and true for 0.
            return MountingType.MOUNTTYPE_CEILING_ANY.HasFlag((MountingType)uld.MountingType);
        }

        /// <summary>
        /// Determine if the product can be pole mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if pole mounted is set; otherwise <c>false</c></returns>
        public static bool IsPoleMounted(this IProductDisp6 uld)
        {
            // Same subset rule: true for 0.
            return MountingType.MOUNTTYPE_POLE.HasFlag((MountingType)uld.MountingType);
        }

        /// <summary>
        /// Determine if the product can be standing mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if standing mounted is set; otherwise <c>false</c></returns>
        public static bool IsStandingMounted(this IProductDisp6 uld)
        {
            // Same subset rule: true for 0.
            return MountingType.MOUNTTYPE_STANDING.HasFlag((MountingType)uld.MountingType);
        }

        /// <summary>
        /// Determine if the product can be workplane mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if workplane mounted is set; otherwise <c>false</c></returns>
        public static bool IsWorkingPlaneMounted(this IProductDisp6 uld)
        {
            // Same subset rule: true for 0.
            return MountingType.MOUNTTYPE_WORKINGPLANE.HasFlag((MountingType)uld.MountingType);
        }

        /// <summary>
        /// Determine if the product can be surface mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if surface mounted is set; otherwise <c>false</c></returns>
        public static bool IsSurfaceMounted(this IProductDisp6 uld)
        {
            // Same subset rule: true for 0.
            return MountingType.MOUNTTYPE_SURFACE.HasFlag((MountingType)uld.MountingType);
        }
    }
}
