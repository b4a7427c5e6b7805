/*
 * Navigates the data item tree of a product. GetParentProduct climbs parent links until it reaches
 * an item attached directly to the product. GetDataItems and GetDataItemsWithIndexes walk child
 * items depth-first, yielding each item before its own children. The indexed walk passes one
 * shared counter through every recursive call, so numbering continues across the whole subtree.
 */
using System.Collections.Generic;
using Landeno.Ralneren.UldExtensions.DataTypes;
using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UldExtensions.DataItem
{
    /// <summary>
    /// Extensions methods for IDataItemDisp8
    /// </summary>
    public static class DataItemExtensions
    {
        /// <summary>
        /// Get the parent product of the <see cref="IDataItemDisp8"></see>
        /// </summary>
        /// <param name="dataItem"><cref>IDataItemDisp8</cref></param>
        /// <returns>Reference to <cref>IProductDisp6</cref> object</returns>
        public static IProductDisp6 GetParentProduct(this IDataItemDisp8 dataItem)
        {
            // Nonzero marks an item directly under the product; any other value recurses through
            // the parent until such an item is found.
            if(dataItem.IsProductChild != 0)
            {
                return (IProductDisp6)dataItem.Product;
            }
            return ((IDataItemDisp8)dataItem.DataItemParent).GetParentProduct();
        }

        /// <summary>
        /// Gets the sub <see cref="IDataItemDisp8">items</see> linked to this <see cref="IDataItemDisp8">IDataItemDisp8</see>.
        /// </summary>
        /// <param name="dataItem">The parent <see cref="IDataItemDisp8">IDataItemDisp8</see></param>
        /// <param name="recursive"><c>true</c> <br/>
        /// <c>false</c></param>
        public static IEnumerable<IDataItemDisp8> GetDataItems(this IDataItemDisp8 dataItem, bool recursive = true)
        {
            for (var i = 0; i < dataItem.NrDataItems; i++)
            {
                var childDataItem = (IDataItemDisp8) dataItem.DataItem[i];
                yield return childDataItem;
                if (recursive)
                {
                    // Nested calls take the default true, so a recursive walk reaches every depth.
                    foreach (var item in childDataItem.GetDataItems()) yield return item;
                }
            }
        }

        internal static IEnumerable<DataItemWithHierarchyIndex> GetDataItemsWithIndexes(this IDataItemDisp8 dataItem, int hierarchyLevel, int parentIndex, DataTypes.DataItemIndexCounter dataItemIndexCounter)
        {
            for (var i = 0; i < dataItem.NrDataItems; i++)
            {
                var childDataItem = (IDataItemDisp8)dataItem.DataItem[i];
                // With the shared counter, children A (which has child A1) and B are numbered A=1,
                // then A1=2 with parent 1, then B=3.
                var dataItemIndex = dataItemIndexCounter.NextIndex();
                yield return new DataItemWithHierarchyIndex(hierarchyLevel, parentIndex, dataItemIndex, childDataItem);

                foreach (var item in childDataItem.GetDataItemsWithIndexes(hierarchyLevel + 1, dataItemIndex, dataItemIndexCounter))
                    yield return item;
            }
        }
    }
}
