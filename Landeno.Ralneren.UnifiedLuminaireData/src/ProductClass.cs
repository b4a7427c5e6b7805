/*
 * Equality for products based on the wrapped UldProduct: the typed Equals and the operators treat
 * two instances as equal when their UldProduct objects are equal by Object.Equals, and the hash
 * code comes from the same object. The constructors only pass their arguments to the Product base.
 */
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public class ProductClass : Product, System.IEquatable<ProductClass>
    {
        public bool Equals(ProductClass other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return System.Object.Equals(UldProduct, other.UldProduct);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            // For an untyped argument, equality is left to the base class's Equals and accepts any
            // Product, not only ProductClass.
            return obj is Product product && base.Equals(product);
        }

        public override int GetHashCode()
        {
            return UldProduct?.GetHashCode() ?? 0;
        }

        public static bool operator ==(ProductClass left, ProductClass right)
        {
            // The reference test also makes two null operands equal; a single null operand gives
            // false before Equals is called.
            if (ReferenceEquals(left, right))
                return true;

            if (left is null)
                return false;

            if (right is null)
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(ProductClass left, ProductClass right)
            => (!(left == right));

        public ProductClass() { }
        internal ProductClass(IUldProduct uldProduct)
            : base(uldProduct)
        { }
        internal ProductClass(IUldProduct uldProduct, IFileHelper fileHelper, IUldCreator uldCreator, IDownloader downloader, IUldObjectEnricher uldObjectEnricher)
            : base(uldProduct, fileHelper, uldCreator, downloader, uldObjectEnricher)
        {

        }
    }
}
