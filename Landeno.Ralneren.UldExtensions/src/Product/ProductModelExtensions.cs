using System.Collections.Generic;
using System.Linq;
using Landeno.Ralneren.UldExtensions.DataItem;
using Landeno.Ralneren.UldExtensions.DataTypes;
using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UldExtensions.Product
{
    /// <summary>
    /// Extension methods for product to query the model type
    /// </summary>
    public static class ProductModelExtensions
    {
        /// <summary>
        /// Determine if Product is an M4D product
        /// </summary>
        /// <param name="product">Product item</param>
        /// <returns>True if M4d product, otherwise false</returns>
        public static bool IsM4DProduct(this IProductDisp6 product)
        {
            // HasModel3D returns a number. Any nonzero value counts as present.
            return product.HasModel3D() != 0;
        }

        /// <summary>
        /// Determine if Product is an M3D product
        /// </summary>
        /// <param name="product">Product item</param>
        /// <returns>True if M3d product, otherwise false</returns>
        public static bool IsM3DProduct(this IProductDisp6 product)
        {
            var isM4DProduct = product.IsM4DProduct();
            var isM3DProduct = product.HasM3DDataItems();
            // A product-level model takes precedence. An M3D product has no model of its own but
            // at least one data item with a model.
            return !isM4DProduct && isM3DProduct;
        }

        /// <summary>
        /// Determine if product is either an M3D product or an M4D product
        /// </summary>
        /// <param name="product">Product to check</param>
        /// <returns>True if M3d or M4d product, otherwise false</returns>
        public static bool IsModel3DProduct(this IProductDisp6 product)
        {
            return product.IsM4DProduct() || product.IsM3DProduct();
        }

        /// <summary>
        /// Get all 3D models from complete product, including m4d models.
        /// </summary>
        /// <param name="product"><cref>IProductDisp6</cref></param>
        /// <returns>List of all m3d/m4d models</returns>
        public static IEnumerable<Model3D> GetModel3Ds(this IProductDisp6 product)
        {
            // Only data item models are collected, never the product's own. Each element exports
            // to a temp file when enumerated, so enumerating twice repeats that work.
            return product.GetDataItems()
                .Where(di => di.HasModel3D() != 0)
                .Select(di => di.GetModel3D());
        }

        private static bool HasM3DDataItems(this IProductDisp6 product)
        {
            // Any stops at the first item with a model.
            return product.GetDataItems().Any(di => di.HasModel3D() != 0);
        }
    }
}
