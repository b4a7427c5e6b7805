/*
 * Sort direction paired with a SortValue in SortDefinition; Ascending, value zero, is the default.
 */
namespace Landeno.PlugIns.Models.Enums
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
