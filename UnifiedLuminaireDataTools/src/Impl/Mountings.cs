/*
 * A plain holder for the default distance and mounting height, both starting at zero.
 */
using UnifiedLuminaireDataTools.Abstract.Mountings;

namespace UnifiedLuminaireDataTools.Impl.Mountings
{
    public class MountingParameterContainer : IMountingParameterContainer
    {
        public double DefaultDistance { get; set; }
        public double DefaultMountingHeight { get; set; }
    }
}
