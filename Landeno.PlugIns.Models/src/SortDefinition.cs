/*
 * Pairs a sort key and direction with display text; defaults are Name and Ascending.
 */
using Landeno.PlugIns.Models.Enums;

namespace Landeno.PlugIns.Models
{
    public class SortDefinition
    {
        public string DisplayText { get; set; }
        public SortValue SortValue { get; set; }
        public SortOrder Order { get; set; }
    }
}
