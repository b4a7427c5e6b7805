/*
 * Holds each translatable text as a Dictionary from an int key to a string, beside the shared
 * settings inherited from CatalogueConfigurationBase. Every dictionary is created empty by its
 * initialiser, so lookups and enumeration work on a fresh instance, while inherited properties
 * such as SupportedLanguages stay null until set.
 */
using System.Collections.Generic;

namespace Landeno.PlugIns.Models
{
    public class RawConfiguration : CatalogueConfigurationBase
    {
        // Manufacturer
        public Dictionary<int, string> ManufacturerDisplayName { get; set; } = new Dictionary<int, string>();

        // Product group
        public Dictionary<int, string> Group1Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group2Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group3Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group4Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group5Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group6Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group7Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group8Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group9Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group10Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group11Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group12Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group13Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group14Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group15Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group16Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group17Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group18Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group19Names { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> Group20Names { get; set; } = new Dictionary<int, string>();

        // Links
        public Dictionary<int, string> WebsiteLinks { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> AboutPageLinks { get; set; } = new Dictionary<int, string>();

        // Manufacturer info for the pdf footer
        public Dictionary<int, string> ManufacturerNamePdf { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> ManufacturerAddress { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> ManufacturerMail { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> ManufacturerPhone { get; set; } = new Dictionary<int, string>();
    }
}
