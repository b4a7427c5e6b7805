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
            // True when any bit of MOUNTTYPE_FLOOR (standing or floor recessed) is set, whatever
            // other bits are set. A value of 0 gives false.
            return (((MountingType) uld.MountingType) & MountingType.MOUNTTYPE_FLOOR) != 0;
        }

        /// <summary>
        /// Determine if the product can be wall mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if wall mounted is set; otherwise <c>false</c></returns>
        public static bool IsWallMounted(this IProductDisp6 uld)
        {
            // Same rule as IsFloorMounted: true when a bit of MOUNTTYPE_WALL is set, and false
            // for 0.
            return (((MountingType)uld.MountingType) & MountingType.MOUNTTYPE_WALL) != 0;
        }

        /// <summary>
        /// Determine if the product can be ceiling mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if ceiling mounted (recessed/continously/suspended) is set; otherwise <c>false</c></returns>
        public static bool IsCeillingMounted(this IProductDisp6 uld)
        {
            // True when any of the bits inside MOUNTTYPE_CEILING_ANY is set, whatever other
            // bits are set, and false for 0.
            return (((MountingType)uld.MountingType) & MountingType.MOUNTTYPE_CEILING_ANY) != 0;
        }

        /// <summary>
        /// Determine if the product can be pole mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if pole mounted is set; otherwise <c>false</c></returns>
        public static bool IsPoleMounted(this IProductDisp6 uld)
        {
            // Same rule: false for 0.
            return (((MountingType)uld.MountingType) & MountingType.MOUNTTYPE_POLE) != 0;
        }

        /// <summary>
        /// Determine if the product can be standing mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if standing mounted is set; otherwise <c>false</c></returns>
        public static bool IsStandingMounted(this IProductDisp6 uld)
        {
            // Same rule: false for 0.
            return ((MountingType)uld.MountingType).HasFlag(MountingType.MOUNTTYPE_STANDING);
        }

        /// <summary>
        /// Determine if the product can be workplane mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if workplane mounted is set; otherwise <c>false</c></returns>
        public static bool IsWorkingPlaneMounted(this IProductDisp6 uld)
        {
            // Same rule: false for 0.
            return ((MountingType)uld.MountingType).HasFlag(MountingType.MOUNTTYPE_WORKINGPLANE);
        }

        /// <summary>
        /// Determine if the product can be surface mounted
        /// </summary>
        /// <param name="uld"><cref>IProductDispo6</cref></param>
        /// <returns><c>true</c> if surface mounted is set; otherwise <c>false</c></returns>
        public static bool IsSurfaceMounted(this IProductDisp6 uld)
        {
            // Same rule: false for 0.
            return ((MountingType)uld.MountingType).HasFlag(MountingType.MOUNTTYPE_SURFACE);
        }
    }
}
