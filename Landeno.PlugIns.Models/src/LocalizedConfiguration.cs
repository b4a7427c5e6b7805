/*
 * Holds each translatable text as one string, where RawConfiguration keeps an int-keyed dictionary
 * per text, on top of the shared settings it inherits. It covers the manufacturer display name,
 * twenty group display names, two links and the manufacturer details for the PDF footer, all null
 * until assigned.
 */
namespace Landeno.PlugIns.Models
{
    public class LocalizedConfiguration : CatalogueConfigurationBase
    {
        // Manufacturer
        public string ManufacturerDisplayName { get; set; }

        // Product group
        public string Group1DisplayName { get; set; }
        public string Group2DisplayName { get; set; }
        public string Group3DisplayName { get; set; }
        public string Group4DisplayName { get; set; }
        public string Group5DisplayName { get; set; }
        public string Group6DisplayName { get; set; }
        public string Group7DisplayName { get; set; }
        public string Group8DisplayName { get; set; }
        public string Group9DisplayName { get; set; }
        public string Group10DisplayName { get; set; }
        public string Group11DisplayName { get; set; }
        public string Group12DisplayName { get; set; }
        public string Group13DisplayName { get; set; }
        public string Group14DisplayName { get; set; }
        public string Group15DisplayName { get; set; }
        public string Group16DisplayName { get; set; }
        public string Group17DisplayName { get; set; }
        public string Group18DisplayName { get; set; }
        public string Group19DisplayName { get; set; }
        public string Group20DisplayName { get; set; }

        // Links
        public string WebsiteLink { get; set; }
        public string AboutPageLink { get; set; }

        // Manufacturer info for the pdf footer
        public string ManufacturerNamePdf { get; set; }
        public string ManufacturerAddress { get; set; }
        public string ManufacturerMail { get; set; }
        public string ManufacturerPhone { get; set; }
    }
}
