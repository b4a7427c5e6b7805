using StructureEnums;
using System;

namespace Structure
{
    /// <summary>
    /// An equipment geometry: its lamps, load, standard lamp and photometry file.
    /// </summary>
    [Serializable]
    public class Equipment : Geometry, IComparable<Equipment>
    {
        public Equipment()
        {
            NodeType = (int)NodeTypes.Geometry;
            NodeSubType = (int)NodeSubTypes.Equipment;
        }

        public int StandardLampID { get; set; } = -1;

        /// <summary>
        /// Number of lamps.
        /// </summary>
        public int NoLamps
        {
            get => (int)GetLandenoDefinedInfoValue(InfoTypes.NumberOfLamps, 0.0);
            set => SetLandenoDefinedInfoValue(InfoTypes.NumberOfLamps, (double)value);
        }

        /// <summary>
        /// Total load in W.
        /// </summary>
        public double TotalLoad
        {
            get => GetLandenoDefinedInfoValue(InfoTypes.EquipmentLoad, 0.0);
            set => SetLandenoDefinedInfoValue(InfoTypes.EquipmentLoad, value);
        }

        public File PhotometryFile { get; set; }

        /// <summary>
        /// Orders equipments by sort number, then by id.
        /// </summary>
        public int CompareTo(Equipment other)
        {
            var result = SortNo.CompareTo(other.SortNo);
            return result != 0 ? result : ID.CompareTo(other.ID);
        }
    }
}
