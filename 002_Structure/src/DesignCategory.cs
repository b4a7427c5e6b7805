using StructureEnums;
using System;

namespace Structure
{
    /// <summary>
    /// A design category node (design criteria, lamp types, ...).
    /// </summary>
    [Serializable]
    public class DesignCategory : BasicFilesObject
    {
        public DesignCategory()
        {
            NodeType = (int)NodeTypes.DesignCategory;
        }

        public int DxID { get; set; }

        /// <summary>
        /// True when only the link to the category is saved, not the category itself.
        /// </summary>
        public bool LinkOnly { get; set; }

        public string GetName(int langID)
        {
            return GetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
        }

        public LanguageDependentInformation GetNameLDI()
        {
            return GetLandenoDefinedLDI(LanguageDependentInfoTypes.Name);
        }
    }
}
