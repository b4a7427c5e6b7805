/*
 * A Hierarchy holds the top-level HierarchyItem trees and stores its language ID as a
 * landeno-defined numeric info value, read with 0.0 as default and truncated to int.
 */
using StructureEnums;
using System.Collections.Generic;

namespace Structure
{
	public class Hierarchy : BasicFilesObject
	{
		private List<HierarchyItem> m_HierarchyTopLevelItems = new List<HierarchyItem>();

		public int LanguageID
		{
			get => (int)GetLandenoDefinedInfoValue(InfoTypes.LanguageID, 0.0);
            set => SetLandenoDefinedInfoValue(InfoTypes.LanguageID, (double)value);
        }

		public List<HierarchyItem> HierarchyTopLevelItems
		{
			get => m_HierarchyTopLevelItems;
            set => m_HierarchyTopLevelItems = value;
        }
	}
}
