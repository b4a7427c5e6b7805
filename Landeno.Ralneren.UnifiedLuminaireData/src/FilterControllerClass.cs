/*
 * Concrete FilterController that adds nothing: the public constructor leaves the ULD controller
 * and product null, and the internal one passes both to the base.
 */
using UnifiedLuminaireDataTools.Abstract.Filter;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The creatable class of FilterController.
    /// </summary>
    public class FilterControllerClass : FilterController
    {
        public FilterControllerClass() { }
        internal FilterControllerClass(IUldFilterController uldFilterController, Product product)
            : base(uldFilterController, product)
        {
        }
    }
}
