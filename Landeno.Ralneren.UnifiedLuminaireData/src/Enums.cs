/*
 * Enumerations naming data item kinds, environment conditions and evaluation power types.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public enum DataItemType
    {
        DT_NONE,
        DT_LUMINAIRE,
        DT_ACCESSORIES,
        DT_BALLAST,
        DT_LAMP,
        DT_PYLON,
        DT_JIB
    }
    public enum EnvironmentConditions
    {
        /// <summary>
        /// Explicit values put the undefined case at -1, below the zero-based defined cases.
        /// </summary>
        EC_UNDEF = -1,
        EC_VERY_CLEAN = 0,
        EC_CLEAN = 1,
        EC_NORMAL = 2,
        EC_DIRTY = 3
    }

    public enum EvaluationPowerType
    {
        EPT_KVG,
        EPT_VVG,
        EPT_EVG
    }
}
