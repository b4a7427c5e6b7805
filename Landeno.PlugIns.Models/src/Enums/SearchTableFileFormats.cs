/*
 * Names the two file formats a search table can take: ZIP or XML.
 */
namespace Landeno.PlugIns.Models.Enums
{
    public enum SearchTableFileFormats
    {
        ZIP,
        XML
    }
}
