using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Landeno.Ralneren.UldExtensions.DataTypes;
using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UldExtensions.Product
{
    /// <summary>
    /// Extension methods for saving and reading accessories
    /// </summary>
    public static class AccessoryExtensions
    {
        /// <summary>
        /// Save the accessory combinations as user property to the product.
        /// </summary>
        /// <param name="product"><cref>IProductDisp6</cref></param>
        /// <param name="accessoryCombinations">List of accessory combinations</param>
        public static void SaveAccessories(this IProductDisp6 product, List<AccessoryCombination> accessoryCombinations)
        {
            var jsonSerialiser = new DataContractJsonSerializer(typeof(List<AccessoryCombination>));
            using (MemoryStream ms = new MemoryStream())
            {
                jsonSerialiser.WriteObject(ms, accessoryCombinations);
                // DataContractJsonSerializer writes UTF-8 by default, so decoding with UTF8 gives
                // the JSON text unchanged.
                string result = Encoding.UTF8.GetString(ms.ToArray());
                // The name "Accessories" and index 0 must match ReadAccessories. Saving again at
                // the same name and index is handled by AddUserProperty.
                product.AddUserProperty("Accessories", 0, "Accessories", result);
            }
        }

        /// <summary>
        /// Read the user property containing the list of accessory combinations from the product.
        /// </summary>
        /// <param name="product"><cref>IProductDisp6</cref></param>
        /// <returns>List of accessory combinations</returns>
        public static List<AccessoryCombination> ReadAccessories(this IProductDisp6 product)
        {
            var jsonSerialiser = new DataContractJsonSerializer(typeof(List<AccessoryCombination>));
            // A null jsonString makes GetBytes throw ArgumentNullException. An empty string makes
            // ReadObject throw.
            product.GetUserProperty("Accessories", 0, out string _, out string jsonString);
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
            {
                // The JSON literal null comes back as a null list rather than an empty one.
                return jsonSerialiser.ReadObject(ms) as List<AccessoryCombination>;
            }
        }
    }
}
