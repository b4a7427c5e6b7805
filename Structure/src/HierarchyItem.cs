/*
 * Each HierarchyItem is a tree node that owns a list of child items and links back to its parent
 * item and to its owning Hierarchy. The setters only store values, so callers must keep the child
 * lists, ParentItem, ParentNode and Level in agreement.
 */
using System.Collections.Generic;

namespace Structure
{
	public class HierarchyItem
	{
		private List<HierarchyItem> m_HierarchyChildItems = new List<HierarchyItem>();

		/// <summary>
		/// New items start with GroupID -1.
		/// </summary>
		private int m_GroupID = -1;

		public List<HierarchyItem> HierarchyChildItems
		{
            get => m_HierarchyChildItems;
            set => m_HierarchyChildItems = value;
        }

		public HierarchyItem ParentItem { get; set; }

        public int ItemID { get; set; }

        public int Level { get; set; }

        public int SortNo { get; set; }

		public HierarchyItemNode ItemNode { get; set; }

		public int GroupID
		{
			get => m_GroupID;
            set => m_GroupID = value;
        }

        public Hierarchy ParentNode { get; set; }
    }
}
