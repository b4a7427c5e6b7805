/*
 * Checks the colour temperature derived from a filter's spectrum, and how a product's filter
 * controller assigns filters to light emitting objects by ID.
 */
using System.Linq;
using Landeno.Ralneren.UnifiedLuminaireData;
using Xunit;

namespace Program.Tests.UnifiedLuminaireData
{
    public class FilterTests
    {
        [Fact]
        public void FilterSpectrum_GivesTheColourTemperature()
        {
            var filter = new FilterObjClass();
            // A flat spectrum of 361 equal values must yield a colour temperature between 5400 and
            // 5500.
            filter.put_Spectrum(new _SPECTRUM { Values = Enumerable.Repeat(1.0, 361).ToArray() });

            filter.get_Spectrum(out _SPECTRUM spectrum);
            Assert.InRange(spectrum.ColorTemperature, 5400, 5500);
        }

        [Fact]
        public void FilterController_GivesTheFiltersOfEachLeo()
        {
            var controller = new FilterControllerClass();
            var product = new ProductClass { FilterController = controller };
            controller.AddFilterObj(new FilterObjClass { ID = 1 });
            controller.AddFilterObj(new FilterObjClass { ID = 2 });
            var relation = new FilterRelationObj { LeoID = 5 };
            // The relation ties LEO ID 5 to filter ID 2 only, so filter 1 is never offered.
            relation.AddFilterObjID(2);
            controller.AddFilterRelationObj(relation);
            var item = new DataItemClass();
            product.AddDataItem(item);
            var leo = new LightEmittingObjClass { ID = 5 };
            item.AddLightEmittingObj(leo);
            var other = new LightEmittingObjClass { ID = 6 };
            item.AddLightEmittingObj(other);

            // Filters are looked up through the product's controller by the LEO's ID. So leo gets
            // one filter, while other, with ID 6 and no relation, gets none.
            Assert.Equal(1, leo.NrAvailableFilter);
            Assert.Equal(2, leo.get_AvailableFilter(0).ID);
            Assert.Equal(0, other.NrAvailableFilter);
        }
    }
}
