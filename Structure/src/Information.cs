using StructureEnums;
using System;

namespace Structure
{
	[Serializable]
	public class Information
	{
        public Information()
		{
			LandenoDefined = 1;
		}

		/// <summary>
		/// Unlike the default constructor, this one sets ID to -1. Both mark the entry as landeno
		/// defined.
		/// </summary>
		public Information(string content)
		{
			ID = -1;
			m_Content = content;
			LandenoDefined = 1;
		}

        public int ID { get; set; }

        private string m_Content;

        public string Content
        {
            get => m_Content?.Trim();
            // Setting null throws NullReferenceException. Reads always trim, including text passed
            // to the constructor.
            set => m_Content = value.Trim();
        }

        public double NumericContent { get; set; }

        public int InformationTypeID { get; set; }

        public int LandenoDefined { get; set; }

        public object Tag { get; set; }
    }
}
