/*
 * Describes one article for a result list: ids as ints, and names, number, Power, Flux, Cct,
 * Efficacy and Dimensions as strings, so any numeric use needs parsing first. Its emergency state
 * defaults to Emergency, value zero.
 */
using Landeno.PlugIns.Models.Enums;

namespace Landeno.PlugIns.Models
{
    public class ResultListArticle
    {
        public string UpdateGuid { get; set; }
        public int NodeId { get; set; }
        public string ArticleName { get; set; }
        public string ArticleNumber { get; set; }
        public int PictureId { get; set; }
        public int LdcId { get; set; }
        public string Power { get; set; }
        public string Flux { get; set; }
        public string Cct { get; set; }
        public string Efficacy { get; set; }
        public string Dimensions { get; set; }
        public EmergencyLightingProperty EmergencyLightingProperty { get; set; }
    }
}
