using StructureEnums;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Structure
{
	/// <summary>
	/// Text with a content language and per-language translations. The constructor marks it landeno
	/// defined.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("TypeName={TypeName}, Content = {Content}")]
	public class LanguageDependentInformation : Information, IComparable<LanguageDependentInformation>
	{
        public LanguageDependentInformation() => LandenoDefined = 1;

		private int m_LangID;

		private bool m_SaveTranslations;

		private Dictionary<int, string> m_Translations = new Dictionary<int, string>();

		private string m_TypeName = string.Empty;

        public bool SaveTranslations
        {
            get => m_SaveTranslations;
            set => m_SaveTranslations = value;
        }

        /// <summary>
        /// The ID of the laguage for the actual content
        /// </summary>
        public int LangID
		{
			get => m_LangID;
            set => m_LangID = value;
        }

        /// <summary>
        /// A dictionary containing the LanguageID as the key and the translation of the content as value
        /// </summary>
        public Dictionary<int, string> Translations
        {
            get => m_Translations;
            set => m_Translations = value;
        }

        /// <summary>
        /// The name of the type of this information
        /// </summary>
        public string TypeName
		{
			get => m_TypeName;
            set => m_TypeName = value;
        }

        /// <summary>
        /// Compares the content of the current object with the content of another object
        /// </summary>
        /// <param name="other">The object to be compared</param>
        /// <returns>-1 if this object should come first; 0 if equal; 1 if the other object should come first </returns>
        public int CompareTo(LanguageDependentInformation other)
		{
			// If either side is null or empty, the pair counts as equal. Otherwise the contents
			// are compared with culture-sensitive string comparison.
			if (!string.IsNullOrEmpty(Content) && !string.IsNullOrEmpty(other.Content))
			{
				return Content.CompareTo(other.Content);
			}

			return 0;
		}

		/// <summary>
		/// Gets the content for a given language
		/// </summary>
		/// <param name="langID">The ID of the language</param>
		/// <returns>The content of the LDI for the given language. empty if there is no content for that language</returns>
		public string GetContent(int langID)
		{
			// An unknown language gives an empty string.
			var str = string.Empty;
			
            // The object's own language wins over a translation stored under the same ID.
            if (LangID == langID)
			{
				str = Content;
			}
			else if (Translations.ContainsKey(langID))
			{
				str = Translations[langID];
			}

			return str;
		}

		///<param name="langID"> The ID of the language</param>
		///<param name="returnDefaultValue">if true the content for the default language (current ongoing language) is returned in case there is no translation</param>
		/// <returns>The content or translation for the given language. empty if there is no content for that language or no translation and returnDefaultValue is false</returns>
		public string GetContent(int langID, bool returnDefaultValue)
		{
			if (!returnDefaultValue)
			{
				return GetContent(langID);
			}
			// Here a translation is preferred even when langID equals LangID. With no translation,
			// Content is returned whatever its language.
			if (Translations.ContainsKey(langID))
			{
				return Translations[langID];
			}

			return Content;
		}
	}
}
