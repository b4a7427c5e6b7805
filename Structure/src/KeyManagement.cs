/*
 * Holds a serializable map from string keys to objects plus one selected key name, which starts as
 * an empty string; setting SelectedKey does not check that the name exists in Keys.
 */
using System;
using System.Collections.Generic;

namespace Structure
{
	[Serializable]
	public class KeyManagement
	{
		private Dictionary<string, object> m_Keys = new Dictionary<string, object>();

		private string m_SelectedKey = string.Empty;

		public string SelectedKey
		{
			get => m_SelectedKey;
            set => m_SelectedKey = value;
        }

       public Dictionary<string, object> Keys
		{
			get => m_Keys;
            set => m_Keys = value;
        }
	}
}
