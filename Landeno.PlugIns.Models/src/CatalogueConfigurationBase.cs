/*
 * Holds the catalogue settings that do not depend on a language, inherited by both
 * RawConfiguration and LocalizedConfiguration, which add their own manufacturer, group, link and
 * footer texts on top. It is a plain property bag with no logic or validation, so every
 * reference-typed property is null until something assigns it.
 */
using System.Collections.Generic;

namespace Landeno.PlugIns.Models
{
    public class CatalogueConfigurationBase
    {
        // Manufacturer
        public string ManufacturerOpkName { get; set; }

        // OPK
        public string DcfGuid { get; set; }
        public string SetupGuid { get; set; }
        public bool IsUsingUniXmlExport { get; set; }

        // Search options
        public bool ComprehensiveSearch { get; set; }
        public string DatabaseForManufacturerInfo { get; set; }

        // Colour settings
        public string HeaderColor { get; set; }
        public string LinkTextColor { get; set; }
        public string Background { get; set; }
        public string HoverButtonForeground { get; set; }
        public string HoverButtonBackground { get; set; }
        public string Foreground { get; set; }
        public int HeaderHeight { get; set; }
        public int LogoHeight { get; set; }
        public int LogoMarginLeft { get; set; }
        public int LogoMarginTop { get; set; }
        /// <summary>
        /// Not initialised here, so it stays null unless assigned; RawConfiguration also keys its
        /// per-text dictionaries by int.
        /// </summary>
        public List<int> SupportedLanguages { get; set; }
        public int PictureSearchLevel1GroupKey { get; set; }
        public int PictureSearchLevel2GroupKey { get; set; }
        public bool ShowStartPage { get; set; }
        public bool ShowStartPageInMenu { get; set; }

        // Picture search colors
        public string MenuBackground { get; set; }
        public string MenuButtonForeground { get; set; }
        public string MenuButtonBackground { get; set; }
        public string MenuButtonForegroundSelected { get; set; }
        public string MenuButtonBackgroundSelected { get; set; }
        public string PictureSearchItemBorder { get; set; }
        public string PictureSearchItemForeground { get; set; }
        public string PictureSearchItemBackground { get; set; }
        public string PictureSearchItemForegroundHover { get; set; }
        public string PictureSearchItemBackgroundHover { get; set; }
    }
}
