using UnifiedLuminaireDataTools.Abstract.DataItem;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Holds the wrapped ULD data item of a <see cref="DataItem"/>.
    /// </summary>
    public abstract class DataItemBase : EulumdatBase
    {
        protected DataItemBase(IUldDataItem uldDataItem)
        {
            UldDataItem = uldDataItem ?? new UnifiedLuminaireDataTools.Impl.DataItem.UldDataItem(null);
        }

        internal IUldDataItem UldDataItem { get; }

        protected abstract DataItem GetThis();
    }
}
