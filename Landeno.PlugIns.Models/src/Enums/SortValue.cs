/*
 * Keys a SortDefinition can sort by; Name, value zero, is the default.
 */
namespace Landeno.PlugIns.Models.Enums
{
    public enum SortValue
    {
        Name,
        Number,
        Power,
        Flux,
        Cct,
        LuminousEfficacy,
        SortNumber
    }
}
