/*
 * LampData ties an Equipment to the lamp geometry or module used in it. It orders such records by
 * equipment first, then by whether that lamp or module is the equipment's standard lamp.
 */
using System;

namespace Structure
{
	[Serializable]
	public class LampData : IComparable<LampData>
	{
		private LampGeometry m_Lamp;

		private Equipment m_Equip;

		private Module m_Module;

		private int m_OptionalID = -1;

		private int m_GeoCombiID = -1;

		public int GeoCombiID
		{
			get => m_GeoCombiID;
            set => m_GeoCombiID = value;
        }

		public LampGeometry Lamp
		{
			get => m_Lamp;
			set => m_Lamp = value;
        }

		public Equipment Equip
		{
			get => m_Equip;
            set => m_Equip = value;
        }

		public int OptionalID
		{
			get => m_OptionalID;
            set => m_OptionalID = value;
        }

		public Module Module
		{
			get => m_Module;
            set => m_Module = value;
        }

		public int CompareTo(LampData other)
		{
			try
			{
				var num = Equip.CompareTo(other.Equip);
				if (num == 0)
				{
					// Both IDs start at int.MaxValue when neither Lamp nor Module is set; Module
					// is read after Lamp, so its ID wins when both are set.
					var num2 = int.MaxValue;
					var num3 = int.MaxValue;
					if (Lamp != null)
					{
						num2 = Lamp.ID;
					}
					if (Module != null)
					{
						num2 = Module.ID;
					}
					if (other.Lamp != null)
					{
						num3 = other.Lamp.ID;
					}
					if (other.Module != null)
					{
						num3 = other.Module.ID;
					}
					// Example: with equal equipment, if this Equip.StandardLampID is 7, this
					// Module.ID is 7 and the other's ID differs from its standard, the result is
					// -1. When both match or neither does, the 0 from the equipment comparison is
					// kept.
					if (Equip.StandardLampID == num2 && other.Equip.StandardLampID != num3)
					{
						num = -1;
					}
					else if (Equip.StandardLampID != num2 && other.Equip.StandardLampID == num3)
					{
						num = 1;
					}
				}
				return num;
			}
			catch
			{
				return 0;
			}
		}
	}
}
