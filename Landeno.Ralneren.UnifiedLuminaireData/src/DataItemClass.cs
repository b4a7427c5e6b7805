/*
 * Concrete DataItem that adds no behaviour: the public constructor allows plain creation, and the
 * internal one passes all five arguments unchanged to the base.
 */
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.DataItem;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The creatable class of DataItem.
    /// </summary>
    public class DataItemClass : DataItem
    {
        public DataItemClass() { }
        internal DataItemClass(IUldDataItem uldDataItem, IProduct product, IDataItem parent, IUldCreator uldCreator, IUldObjectEnricher uldObjectEnricher)
            : base(uldDataItem, product, parent, uldCreator, uldObjectEnricher)
        {
        }
    }
}
