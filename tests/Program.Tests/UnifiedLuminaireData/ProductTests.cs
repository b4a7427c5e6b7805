/*
 * Builds a product with texts in two languages, a wall mounting height and user properties. It
 * then checks that a save reloads the same values from a file, from the bytes and through Copy.
 * Other tests cover how texts fall back between language codes, removing user properties, and the
 * errors for an unknown file type and a data item index past the end.
 */
using System.IO;
using Landeno.Ralneren.UnifiedLuminaireData;
using M3DToolBoxLegacy.Impl.Exceptions;
using Xunit;

namespace Program.Tests.UnifiedLuminaireData
{
    public class ProductTests
    {
        /// <summary>
        /// Shared fixture with one data item, article names for language 0 and 0x0407, a default
        /// height for wall mounting only, and the user property "IP" in languages 0 and 7.
        /// </summary>
        private static ProductClass Product()
        {
            var product = new ProductClass { Manufacturer = "Acme", MountingType = (int)MountingType.MT_WALLMOUNTED, GrossPrice = 99.5, Currency = "EUR", GlobalId = "G-1" };
            product.set_ArticleName(0, "Downlight");
            product.set_ArticleName(0x0407, "Einbauleuchte");
            product.set_DefaultMountingHeight((int)MountingType.MT_WALLMOUNTED, 2.5);
            product.AddUserProperty("IP", 0, "Protection", "IP44");
            product.AddUserProperty("IP", 7, "Schutzart", "IP44");
            product.AddDataItem(new DataItemClass());
            return product;
        }

        [Fact]
        public void SavedProduct_LoadsBackFromFileBytesAndCopy()
        {
            var bytes = (byte[])Product().SaveSafeArray();
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, bytes);

            var fromFile = new ProductClass();
            fromFile.LoadFile(file);
            var fromBytes = new ProductClass();
            fromBytes.LoadFromSafearray(bytes);
            var copy = new ProductClass();
            copy.Copy(fromBytes);
            File.Delete(file);

            foreach (var product in new[] { fromFile, fromBytes, copy })
            {
                Assert.Equal("Acme", product.Manufacturer);
                Assert.Equal("Einbauleuchte", product.get_ArticleName(0x0407));
                // ReferencePlane is never set, so the wall plane must come from the wall mounting
                // type.
                Assert.Equal((int)ReferencePlane.RP_WALL, product.ReferencePlane);
                Assert.Equal(2.5, product.get_DefaultMountingHeight((int)MountingType.MT_WALLMOUNTED));
                // No default distance was set, so it reads 0.0 even though a height exists for the
                // same mounting type.
                Assert.Equal(0.0, product.get_DefaultDistance((int)MountingType.MT_WALLMOUNTED));
                Assert.Equal(99.5, product.GrossPrice);
                Assert.Equal("G-1", product.GlobalId);
                Assert.Equal(1, product.NrDataItems);
                product.GetUserProperty("IP", 7, out var name, out var value);
                Assert.Equal(("Schutzart", "IP44"), (name, value));
            }
        }

        [Fact]
        public void Texts_FallBackToThePrimaryLanguageOnly()
        {
            var product = Product();

            // 0x0807 has 7 in its low byte and finds the text stored for language 7. Language 9
            // matches nothing and gets an empty string rather than the language-0 text.
            product.GetUserProperty("IP", 0x0807, out var name, out _);
            Assert.Equal("Schutzart", name);
            Assert.Equal(string.Empty, product.get_ArticleName(9));
            product.GetUserProperty("IP", 9, out name, out _);
            Assert.Equal(string.Empty, name);
        }

        [Fact]
        public void RemoveUserProperty_MinusOneRemovesEveryLanguage()
        {
            var product = Product();

            // Removing language 7 leaves the language-0 entry in place, and -1 then removes what
            // remains.
            product.RemoveUserProperty("IP", 7);
            product.GetUserProperty("IP", 0, out var name, out _);
            Assert.Equal("Protection", name);
            product.RemoveUserProperty("IP", -1);
            product.GetUserProperty("IP", 0, out name, out _);
            Assert.Equal(string.Empty, name);
        }

        [Fact]
        public void LoadFile_UnknownFileType_Throws()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "neither a luminaire nor a photometry file");

            var error = Assert.Throws<WrappedCOMException>(() => new ProductClass().LoadFile(file));
            File.Delete(file);
            Assert.Equal("Unknown file type", error.Message);
        }

        [Fact]
        public void DataItem_IndexOutOfRange_Throws()
        {
            // The fixture has one data item, so index 1 is past the zero-based range.
            var error = Assert.Throws<WrappedCOMException>(() => Product().get_DataItem(1));
            Assert.Equal("The given index is out of range", error.Message);
        }
    }
}
