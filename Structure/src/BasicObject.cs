using StructureEnums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// A structure node: its id, node type and sub type, its information entries and its language
    /// dependent texts. The landeno defined entries of a type are read and written through the helpers.
    /// </summary>
    [Serializable]
    public class BasicObject
    {
        protected int m_ID = -1;

        protected List<Information> m_Infos = new List<Information>();

        protected List<LanguageDependentInformation> m_LangDepInfos = new List<LanguageDependentInformation>();

        public int ID
        {
            get => m_ID;
            set => m_ID = value;
        }

        public int NodeType { get; set; }

        public int NodeSubType { get; set; }

        public List<Information> Infos
        {
            get => m_Infos;
            set => m_Infos = value;
        }

        public List<LanguageDependentInformation> LangDepInfos
        {
            get => m_LangDepInfos;
            set => m_LangDepInfos = value;
        }

        private Information GetLandenoDefinedInfo(InfoTypes infoType)
        {
            return m_Infos.FirstOrDefault(info => info.InformationTypeID == (int)infoType && info.LandenoDefined == 1);
        }

        private Information GetOrAddLandenoDefinedInfo(InfoTypes infoType)
        {
            var info = GetLandenoDefinedInfo(infoType);
            if (info == null)
            {
                info = new Information { ID = -1, InformationTypeID = (int)infoType };
                m_Infos.Add(info);
            }

            return info;
        }

        /// <summary>
        /// The text of the landeno defined information of the type, or defaultValue when there is none.
        /// </summary>
        public string GetLandenoDefinedInfoValue(InfoTypes infoType, string defaultValue)
        {
            return GetLandenoDefinedInfo(infoType)?.Content ?? defaultValue;
        }

        /// <summary>
        /// The number of the landeno defined information of the type, or defaultValue when there is none.
        /// </summary>
        public double GetLandenoDefinedInfoValue(InfoTypes infoType, double defaultValue)
        {
            var info = GetLandenoDefinedInfo(infoType);
            return info == null ? defaultValue : info.NumericContent;
        }

        public void SetLandenoDefinedInfoValue(InfoTypes infoType, string value)
        {
            GetOrAddLandenoDefinedInfo(infoType).Content = value;
        }

        public void SetLandenoDefinedInfoValue(InfoTypes infoType, double value)
        {
            GetOrAddLandenoDefinedInfo(infoType).NumericContent = value;
        }

        /// <summary>
        /// The landeno defined language dependent information of the type, or null.
        /// </summary>
        public LanguageDependentInformation GetLandenoDefinedLDI(LanguageDependentInfoTypes ldiType)
        {
            return m_LangDepInfos.FirstOrDefault(ldi => ldi.InformationTypeID == (int)ldiType && ldi.LandenoDefined == 1);
        }

        /// <summary>
        /// Replaces the landeno defined LDI of the same type, or adds it.
        /// </summary>
        public void SetLandenoDefinedLDI(LanguageDependentInformation ldi)
        {
            var index = m_LangDepInfos.FindIndex(item => item.InformationTypeID == ldi.InformationTypeID && item.LandenoDefined == 1);
            if (index < 0)
            {
                m_LangDepInfos.Add(ldi);
            }
            else
            {
                m_LangDepInfos[index] = ldi;
            }
        }

        /// <summary>
        /// The text of the landeno defined LDI of the type in the language; empty when there is none.
        /// </summary>
        public string GetLandenoDefinedLDIString(LanguageDependentInfoTypes ldiType, int langID)
        {
            return GetLandenoDefinedLDI(ldiType)?.GetContent(langID) ?? string.Empty;
        }

        /// <summary>
        /// Sets the text in the language: the content when it is the LDI's language, else a translation.
        /// A missing LDI is created in that language.
        /// </summary>
        public void SetLandenoDefinedLDIString(LanguageDependentInfoTypes ldiType, int langID, string value)
        {
            var ldi = GetLandenoDefinedLDI(ldiType);
            if (ldi == null)
            {
                ldi = new LanguageDependentInformation { ID = -1, InformationTypeID = (int)ldiType, LangID = langID, Content = value };
                m_LangDepInfos.Add(ldi);
            }
            else if (ldi.LangID == langID)
            {
                ldi.Content = value;
            }
            else
            {
                ldi.Translations[langID] = value;
            }
        }
    }
}
