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

        /// <summary>
        /// The numeric content of the RalnerenID information, by which DesignCategoryRepository
        /// finds the category.
        /// </summary>
        public int DxID => (int)GetLandenoDefinedInfoValue((InfoTypes)InformationTypes.RalnerenID, 0.0);

        /// <summary>
        /// True when only the link to the category is saved, not the category itself.
        /// </summary>
        public bool LinkOnly { get; set; }

        public string GetName(int langID)
        {
            return GetLandenoDefinedLDIString((LanguageDependentInfoTypes)InformationTypes.DesigncriteriaName, langID);
        }

        public LanguageDependentInformation GetNameLDI()
        {
            return GetLandenoDefinedLDI((LanguageDependentInfoTypes)InformationTypes.DesigncriteriaName);
        }
    }
}
