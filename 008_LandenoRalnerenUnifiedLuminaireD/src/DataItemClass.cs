using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.DataItem;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Two wrappers around the same ULD data item compare equal under the typed Equals.
    /// </summary>
    public class DataItemClass : DataItem, System.IEquatable<DataItemClass>
    {
        public bool Equals(DataItemClass other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return System.Object.Equals(UldDataItem, other.UldDataItem);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            return obj is DataItem other && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return UldDataItem?.GetHashCode() ?? 0;
        }

        public static bool operator ==(DataItemClass left, DataItemClass right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (left is null)
                return false;

            if (right is null)
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(DataItemClass left, DataItemClass right)
            => (!(left == right));

        public DataItemClass() { }
        internal DataItemClass(IUldDataItem uldDataItem, IProduct product, IDataItem parent, IUldCreator uldCreator, IUldObjectEnricher uldObjectEnricher)
            : base(uldDataItem, product, parent, uldCreator, uldObjectEnricher)
        {
        }
    }
}
