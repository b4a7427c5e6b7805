using System.Collections.Generic;
using System.Linq;
using Landeno.Ralneren.UldExtensions.DataItem;
using Landeno.Ralneren.UldExtensions.Leo;
using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UldExtensions.Product
{
    /// <summary>
    /// Extensions methods for IProductDisp6
    /// </summary>
    public static class ProductExtension
    {
        /// <summary>
        /// Gets the <see cref="IDataItemDisp8">items</see> linked to this <see cref="IProductDisp6">IProductDisp6</see>.
        /// </summary>
        /// <param name="uld">The either <see cref="IProductDisp6"/></param>
        /// <param name="recursive"><c>true</c> <br/>
        /// <c>false</c></param>
        public static IEnumerable<IDataItemDisp8> GetDataItems(this IProductDisp6 uld, bool recursive = true)
        {
            // Depth-first, parent before its children. With recursive false only direct children
            // are yielded. The count is reread on each pass because enumeration is lazy.
            for (var i = 0; i < uld.NrDataItems; i++)
            {
                var dataItem = (IDataItemDisp8) uld.DataItem[i];
                yield return dataItem;
                if (recursive)
                {
                    // The nested call recurses on its own, so every depth is covered.
                    foreach (var item in dataItem.GetDataItems()) yield return item;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="IDataItemDisp8">items</see> linked to this <see cref="IProductDisp6">IProductDisp6</see>.
        /// </summary>
        /// <param name="uld">The either <see cref="IProductDisp6"/></param>
        public static IEnumerable<DataTypes.DataItemWithHierarchyIndex> GetDataItemsWithIndexes(this IProductDisp6 uld)
        {
            // A new counter per enumeration, so iterating the result again restarts numbering at
            // 1. Example: A with child A1, then B, gives A=1, A1=2 with parent 1, B=3.
            var hierarchyCounter = new DataTypes.DataItemIndexCounter();
            for (var i = 0; i < uld.NrDataItems; i++)
            {
                var dataItem = (IDataItemDisp8)uld.DataItem[i];
                var dataItemIndex = hierarchyCounter.NextIndex();
                // Top-level items get level 0 and parent index 0. Indexes start at 1, so 0 means
                // no parent.
                yield return new DataTypes.DataItemWithHierarchyIndex(0, 0, dataItemIndex, dataItem);
                foreach (var item in dataItem.GetDataItemsWithIndexes(1, dataItemIndex, hierarchyCounter)) yield return item;
            }
        }

        /// <summary>
        /// Gets the <see cref="ILightEmittingObjDisp8">LEOs</see> below this <see cref="IDataItemDisp8">DataItem</see>.
        /// </summary>
        /// <param name="uld">The <see cref="IProductDisp6">IProductDisp6</see> item.</param>
        /// <param name="includeEmergencyLeos"><c>true</c> <br/>
        /// <c>false</c></param>
        public static IEnumerable<ILightEmittingObjDisp8> GetLeos(this IProductDisp6 uld, bool includeEmergencyLeos = true)
        {
            // Includes LEOs of nested items, because GetDataItems recurses by default.
            return uld.GetDataItems().SelectMany(di => di.GetLeos(includeEmergencyLeos));
        }
    }
}
