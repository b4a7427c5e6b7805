/*
 * Stores a label node that is not displayed and only holds description-table information. The
 * constructor fixes its node type and subtype. The internal name is kept as a defined info value,
 * and display names are kept per language id as language-dependent strings.
 */
using LandenoEnum = StructureEnums;

namespace Structure
{
    /// <summary>
    /// Dies ist ein nicht anzeigbares NodeObject, das benutzt wird, um Informationen in der Beschreibungstabelle zu hinterlegen 
    /// </summary>
    [System.Serializable]
    public class DatabaseLabel : BasicObject
    {
        public DatabaseLabel()
        {
            // Both codes are set here, so every new instance is classified as a database label
            // before any value is stored.
            NodeType = (byte) LandenoEnum.NodeObject.DatabaseLabel;
            NodeSubType = (byte) LandenoEnum.NodeObjectSubclass.DatabaseLabel;
        }

        public string InternalName
        {
            // Returns string.Empty when no name has been stored.
            get { return GetLandenoDefinedInfoValue(LandenoEnum.InfoTypes.DatabaseLabelName, string.Empty); }
            set { SetLandenoDefinedInfoValue(LandenoEnum.InfoTypes.DatabaseLabelName, value); }
        }

        /// <summary>
        /// langId chooses which stored language string is read or written.
        /// </summary>
        public string GetDisplayName(int langId)
        {
            return GetLandenoDefinedLDIString(LandenoEnum.LanguageDependentInfoTypes.DatabaseLabelName, langId);
        }

        public void SetDisplayName(int langId, string value)
        {
            SetLandenoDefinedLDIString(LandenoEnum.LanguageDependentInfoTypes.DatabaseLabelName, langId, value);
        }
    }
}
