/*
 * Three strings: a database label, its internal name and a search-table path.
 */
namespace Landeno.PlugIns.Models
{
    public class SearchTableLocationInformation
    {
        public string DatabaseLabel { get; set; }
        public string DatabaseInternalName { get; set; }
        public string SearchTablePath { get; set; }
    }
}
