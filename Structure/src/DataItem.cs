using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// Ein 3D-Dateneintrag. Bestehend aus Geometry und den LEO-Daten dazu.
    /// </summary>
    [Serializable]
    public class DataItem : IComparable<DataItem>
    {
        private List<LEO> m_LEOList = new List<LEO>();
        private Geometry m_Geo;

        /// <summary>
        /// Liste der LEOs für diese Geometrie.
        /// LED-System Beschreibung.
        /// </summary>
        public List<LEO> LEOList { get => m_LEOList; set => m_LEOList = value; }
        /// <summary>
        /// Geometrie des Leuchtenteils.
        /// </summary>
        public Geometry Geo { get => m_Geo; set => m_Geo = value; }

        /// <summary>
        /// Items are ordered by Geo.SortNo. Any exception, such as a null Geo or a null other,
        /// makes the two items compare as equal.
        /// </summary>
        public int CompareTo(DataItem other)
        {
            int Rueckgabe;
            try
            {
                Rueckgabe = this.Geo.SortNo;
                return Rueckgabe.CompareTo(other.Geo.SortNo);
            }
            catch
            {
                return 0;
            }

        }
    }
}
