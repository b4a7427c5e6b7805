using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.LuminaireDataTools
{
    /// <summary>
    /// Creates products from files for hosts that have no product yet.
    /// </summary>
    public class ULDCreatorClass
    {
        /// <summary>
        /// A new product loaded from a ULD or photometry file (see <see cref="Product.LoadFile"/>).
        /// </summary>
        public object CreateFromFile(string path)
        {
            var product = new ProductClass();
            product.LoadFile(path);
            return product;
        }
    }
}
