/*
 * Carries one search request as a filter: a region, string lists for each of twenty product groups
 * and for the textual attributes, and Range bounds for numeric ones. Nothing is initialised, so
 * any list or range left unset is null. Dimensions and colour temperature use the int Range,
 * whereas SearchPossibilities reports dimensions as Range<double>, so copying such a range from
 * one to the other needs an explicit conversion.
 */
using System.Collections.Generic;
using Landeno.PlugIns.Models.Enums;

namespace Landeno.PlugIns.Models.Filter
{
    public class SearchCriteria
    {
        public string Region { get; set; }
        public List<string> Group1 { get; set; }
        public List<string> Group2 { get; set; }
        public List<string> Group3 { get; set; }
        public List<string> Group4 { get; set; }
        public List<string> Group5 { get; set; }
        public List<string> Group6 { get; set; }
        public List<string> Group7 { get; set; }
        public List<string> Group8 { get; set; }
        public List<string> Group9 { get; set; }
        public List<string> Group10 { get; set; }
        public List<string> Group11 { get; set; }
        public List<string> Group12 { get; set; }
        public List<string> Group13 { get; set; }
        public List<string> Group14 { get; set; }
        public List<string> Group15 { get; set; }
        public List<string> Group16 { get; set; }
        public List<string> Group17 { get; set; }
        public List<string> Group18 { get; set; }
        public List<string> Group19 { get; set; }
        public List<string> Group20 { get; set; }
        public List<string> ProductType { get; set; }
        public List<string> Application { get; set; }
        public List<string> MountingType { get; set; }
        /// <summary>
        /// Int bounds, so a value such as 12.5 cannot be expressed without rounding to 12 or 13.
        /// </summary>
        public Range InstallationLength { get; set; }
        public Range InstallationWidth { get; set; }
        public Range InstallationDepth { get; set; }
        public List<string> LampType { get; set; }
        public List<string> Socket { get; set; }
        public Range<double> TotalPower { get; set; }
        public Range<double> LampPower { get; set; }
        public Range<double> TotalFlux { get; set; }
        public Range<double> LampFlux { get; set; }
        public Range<double> Efficacy { get; set; }
        /// <summary>
        /// Filters by enum categories, whereas LightColour below is a single free string.
        /// </summary>
        public List<CalculatedLightColour> CalculatedLightColour { get; set; }
        public string LightColour { get; set; }
        public Range ColourTemperature { get; set; }
        /// <summary>
        /// A plain int rather than a range or nullable value, so it always has a value and 0 is
        /// what an unset instance holds.
        /// </summary>
        public int Cri { get; set; }
        public List<string> DcLightDistribution { get; set; }
        public List<string> LightDistributionType { get; set; }
        public List<string> Shape { get; set; }
        public Range Length { get; set; }
        public Range Width { get; set; }
        public Range Height { get; set; }
        /// <summary>
        /// Ip and Ik are single strings here but sequences of offered values in
        /// SearchPossibilities.
        /// </summary>
        public string Ip { get; set; }
        public string Ik { get; set; }
        public List<string> Label { get; set; }

        // Emergency lighting
        public List<EmergencyLightingProperty> EmergencyLightingProperties { get; set; }
        public List<string> EmergencyPowerSupply { get; set; }

        // Ambient temperature
        public List<double> AmbientTemperatureMin { get; set; }
        public List<double> AmbientTemperatureMax { get; set; }
    }
}
