/*
 * Tests product validation on ULD products made by the factory: one enriched from a photometry
 * file, and one flagged as needing an outside design application. Also tests mapping of
 * manufacturer names.
 */
using LuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Abstract;
using Xunit;

namespace Program.Tests.LuminaireDataToolsImpl
{
    public class ProductValidatorTests
    {
        [Fact]
        public void ProductFromPhotometryImport_IsValid()
        {
            var product = ProductFactory.DefaultInstance.CreateUldProduct();
            // Enriching from sample.ldt sets the creator flag to Photometry, and such a product
            // passes both the general check and the save check.
            Assert.True(UldCreator.DefaultInstance.TryEnrichProduct(product, TestFiles.Path("sample.ldt")));

            Assert.Equal(UldCreatorFlag.Photometry, product.CreatorFlag);
            Assert.True(ProductValidator.DefaultInstance.IsProductValid(product));
            Assert.True(ProductValidator.DefaultInstance.IsProductValidToSaveFile(product));
        }

        [Fact]
        public void ProductThatNeedsTheDesignApplication_IsRefused_WhenNoneRuns()
        {
            var product = ProductFactory.DefaultInstance.CreateUldProduct();
            // With the OptividFile flag and no such application running, both checks return false.
            // This test uses its own validator instance and disposes it.
            product.CreatorFlag = UldCreatorFlag.OptividFile;
            product.Manufacturer = "Zumtobel Staff";

            using (var validator = new ProductValidator())
            {
                Assert.False(validator.IsProductValid(product));
                Assert.False(validator.IsProductValidToSaveFile(product));
            }
        }

        [Fact]
        public void PluginHelper_MapsManufacturerAliases()
        {
            // A known alias maps to a fixed name. An unknown name comes back upper-cased, as "abc"
            // becomes "ABC".
            Assert.Equal("ZUMTOBEL", PluginHelper.DefaultInstance.GetCorrectManufacturerName("Zumtobel Staff"));
            Assert.Equal("ABC", PluginHelper.DefaultInstance.GetCorrectManufacturerName("abc"));
        }
    }
}
