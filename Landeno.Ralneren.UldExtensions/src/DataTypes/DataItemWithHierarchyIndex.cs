using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UldExtensions.DataTypes
{
    /// <summary>
    /// Type container for data items with recursive index information.
    /// </summary>
    public struct DataItemWithHierarchyIndex
    {
        /// <summary>
        /// Current hierarchy level of the data item.
        /// </summary>
        public int HierarchyLevel { get; }

        /// <summary>
        /// Index of the parent data item
        /// </summary>
        public int ParentDataItemIndex { get; }

        /// <summary>
        /// Index of the data item
        /// </summary>
        public int DataItemIndex { get; }

        /// <summary>
        /// The data item
        /// </summary>
        public IDataItemDisp8 DataItem { get; }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="hierarchyLevel">Current hierarchy level of the data item.</param>
        /// <param name="parentDataItemIndex">Index of the parent data item</param>
        /// <param name="dataItemIndex">Index of the data item</param>
        /// <param name="dataItem">The data item</param>
        public DataItemWithHierarchyIndex(int hierarchyLevel, int parentDataItemIndex, int dataItemIndex, IDataItemDisp8 dataItem)
        {
            // DataItemIndex here is the traversal number from DataItemIndexCounter, not
            // dataItem.index, which Model3D.DataItemIndex uses instead.
            HierarchyLevel = hierarchyLevel;
            ParentDataItemIndex = parentDataItemIndex;
            DataItemIndex = dataItemIndex;
            DataItem = dataItem;
        }
    }
}
