using UnifiedLuminaireDataTools.Abstract.Filter;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Two wrappers around the same ULD filter controller compare equal under the typed Equals.
    /// </summary>
    public class FilterControllerClass : FilterController, System.IEquatable<FilterControllerClass>
    {
        public bool Equals(FilterControllerClass other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return System.Object.Equals(UldFilterController, other.UldFilterController);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            return obj is FilterControllerClass other && Equals(other);
        }

        public override int GetHashCode()
        {
            return UldFilterController?.GetHashCode() ?? 0;
        }

        public static bool operator ==(FilterControllerClass left, FilterControllerClass right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (left is null)
                return false;

            if (right is null)
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(FilterControllerClass left, FilterControllerClass right)
            => (!(left == right));

        public FilterControllerClass() { }
        internal FilterControllerClass(IUldFilterController uldFilterController, Product product)
            : base(uldFilterController, product)
        {
        }
    }
}
