/*
 * Describes what a search can offer: the available values for each list filter and a
 * minimum–maximum span for each numeric one, shaped largely to mirror SearchCriteria. The
 * constructor fills every collection and range property with an empty List, an empty Dictionary or
 * a 0–0 range, so a fresh instance can be read and enumerated without null checks. Enum-based
 * choices come as dictionaries from the enum value to a string, while the other choices are string
 * or double sequences.
 */
using System.Collections.Generic;
using Landeno.PlugIns.Models.Filter;
using Landeno.PlugIns.Models.Enums;

namespace Landeno.PlugIns.Models.Queries
{
    public class SearchPossibilities
    {
        /// <summary>
        /// Declared as IEnumerable but filled with List instances, so a caller can assign any
        /// sequence, including null, after construction.
        /// </summary>
        public IEnumerable<string> Regions { get; set; }
        public IEnumerable<string> Group1Names { get; set; }
        public IEnumerable<string> Group2Names { get; set; }
        public IEnumerable<string> Group3Names { get; set; }
        public IEnumerable<string> Group4Names { get; set; }
        public IEnumerable<string> Group5Names { get; set; }
        public IEnumerable<string> Group6Names { get; set; }
        public IEnumerable<string> Group7Names { get; set; }
        public IEnumerable<string> Group8Names { get; set; }
        public IEnumerable<string> Group9Names { get; set; }
        public IEnumerable<string> Group10Names { get; set; }
        public IEnumerable<string> Group11Names { get; set; }
        public IEnumerable<string> Group12Names { get; set; }
        public IEnumerable<string> Group13Names { get; set; }
        public IEnumerable<string> Group14Names { get; set; }
        public IEnumerable<string> Group15Names { get; set; }
        public IEnumerable<string> Group16Names { get; set; }
        public IEnumerable<string> Group17Names { get; set; }
        public IEnumerable<string> Group18Names { get; set; }
        public IEnumerable<string> Group19Names { get; set; }
        public IEnumerable<string> Group20Names { get; set; }
        public IEnumerable<string> ProductTypes { get; set; }
        public IEnumerable<string> Applications { get; set; }
        public IEnumerable<string> MountingTypes { get; set; }
        /// <summary>
        /// Dimension spans are Range&lt;double&gt; here, while SearchCriteria bounds the same
        /// dimensions with int Ranges.
        /// </summary>
        public Range<double> InstallationLength { get; set; }
        public Range<double> InstallationWidth { get; set; }
        public Range<double> InstallationDepth { get; set; }
        public IEnumerable<string> LampTypes { get; set; }
        public IEnumerable<string> Sockets { get; set; }
        public Range<double> TotalPower { get; set; }
        public Range<double> LampPower { get; set; }
        public Range<double> TotalFlux { get; set; }
        public Range<double> LampFlux { get; set; }
        public Range<double> Efficacy { get; set; }
        /// <summary>
        /// One entry per offered enum value; the constructor leaves it empty, so an instance has no
        /// keys until filled.
        /// </summary>
        public Dictionary<CalculatedLightColour, string> CalculatedLightColours { get; set; }
        public IEnumerable<string> LightColours { get; set; }
        /// <summary>
        /// Called ColorTemperatures here but ColourTemperature in SearchCriteria, both int ranges.
        /// </summary>
        public Range<int> ColorTemperatures { get; set; }
        /// <summary>
        /// A single int rather than a range, matching the Cri int in SearchCriteria; it starts at
        /// 0.
        /// </summary>
        public int ColorRenderingIndex { get; set; }
        public IEnumerable<string> LightDistributions { get; set; }
        public IEnumerable<string> LightDistributionTypes { get; set; }
        public IEnumerable<string> Shapes { get; set; }
        public Range<double> Length { get; set; }
        public Range<double> Width { get; set; }
        public Range<double> Height { get; set; }
        /// <summary>
        /// Ip and Ik are sequences of offered values here, while SearchCriteria holds each as one
        /// string.
        /// </summary>
        public IEnumerable<string> Ip { get; set; }
        public IEnumerable<string> Ik { get; set; }
        public IEnumerable<string> Labels { get; set; }

        // Emergency lighting
        public Dictionary<EmergencyLightingProperty, string> EmergencyLighting { get; set; }
        public IEnumerable<string> EmergencyPowerSupplies { get; set; }

        // Ambient temperature
        public IEnumerable<double> AmbientTemperatureMin { get; set; }
        public IEnumerable<double> AmbientTemperatureMax { get; set; }

        /// <summary>
        /// Sets every collection and range property so none starts null; ranges get Min and Max
        /// both equal to 0 rather than null ends.
        /// </summary>
        public SearchPossibilities()
        {
            Regions = new List<string>();

            // Product group
            Group1Names = new List<string>();
            Group2Names = new List<string>();
            Group3Names = new List<string>();
            Group4Names = new List<string>();
            Group5Names = new List<string>();
            Group6Names = new List<string>();
            Group7Names = new List<string>();
            Group8Names = new List<string>();
            Group9Names = new List<string>();
            Group10Names = new List<string>();
            Group11Names = new List<string>();
            Group12Names = new List<string>();
            Group13Names = new List<string>();
            Group14Names = new List<string>();
            Group15Names = new List<string>();
            Group16Names = new List<string>();
            Group17Names = new List<string>();
            Group18Names = new List<string>();
            Group19Names = new List<string>();
            Group20Names = new List<string>();

            ProductTypes = new List<string>();
            Applications = new List<string>();
            MountingTypes = new List<string>();
            // The int literals convert to double? 0.0, so HasValue is true on both ends and an
            // empty span reads as 0 to 0.
            InstallationLength = new Range<double>(0, 0);
            InstallationWidth = new Range<double>(0, 0);
            InstallationDepth = new Range<double>(0, 0);
            LampTypes = new List<string>();
            Sockets = new List<string>();
            TotalPower = new Range<double>(0, 0);
            LampPower = new Range<double>(0, 0);
            TotalFlux = new Range<double>(0, 0);
            LampFlux = new Range<double>(0, 0);
            Efficacy = new Range<double>(0, 0);
            CalculatedLightColours = new Dictionary<CalculatedLightColour, string>();
            LightColours = new List<string>();
            // Range<int>(0, 0) likewise gives both ends a value of 0, not null.
            ColorTemperatures = new Range<int>(0, 0);
            ColorRenderingIndex = 0;
            // Set in the reverse of declaration order; each assignment is independent, so the
            // order has no effect.
            LightDistributionTypes = new List<string>();
            LightDistributions = new List<string>();
            Shapes = new List<string>();
            Length = new Range<double>(0, 0);
            Width = new Range<double>(0, 0);
            Height = new Range<double>(0, 0);
            Ip = new List<string>();
            Ik = new List<string>();
            Labels = new List<string>();
            // Starts with no keys, like CalculatedLightColours.
            EmergencyLighting = new Dictionary<EmergencyLightingProperty, string>();
            EmergencyPowerSupplies = new List<string>();
            // Ambient temperatures stay plain double lists rather than ranges, matching the list
            // form used in SearchCriteria.
            AmbientTemperatureMin = new List<double>();
            AmbientTemperatureMax = new List<double>();
        }
    }
}
