/*
 * Exercises extension methods over the luminaire object model: reading a file into a product,
 * walking its data items and light emitting objects, finding the parent product and 3D models,
 * classifying mounting types and storing accessory combinations. Most tests build the small
 * hierarchy from Tree, whose item and LEO names make the walk order visible in the assertions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Landeno.Ralneren.UldExtensions;
using Landeno.Ralneren.UldExtensions.DataItem;
using Landeno.Ralneren.UldExtensions.DataTypes;
using Landeno.Ralneren.UldExtensions.Product;
using Landeno.Ralneren.M3DToolBox;
using Landeno.Ralneren.UnifiedLuminaireData;
using M3DToolBoxLegacy.Impl.Exceptions;
using Program.Tests.LuminaireDataToolsImpl;
using Xunit;

namespace Program.Tests.UldExtensions
{
    public class UldExtensionsTests
    {
        /// <summary>A(A1(A1a)), B; A has a normal and an emergency LEO, A1a and B one each.</summary>
        private static ProductClass Tree(out DataItemClass a1a)
        {
            var product = new ProductClass();
            // The names are listed in the pre-order the walks are expected to produce, and later
            // assertions rely on that order.
            var items = new[] { "A", "A1", "A1a", "B" }.Select(n => new DataItemClass { M3DName = n }).ToArray();
            // A goes on the product, A1 under A and A1a under A1 through IDataItem7, giving three
            // levels; B then follows at top level.
            product.AddDataItem(items[0]);
            ((IDataItem7)items[0]).AddDataItem(items[1]);
            ((IDataItem7)items[1]).AddDataItem(items[2]);
            product.AddDataItem(items[3]);
            items[0].AddLightEmittingObj(new LightEmittingObjClass { Name = "A normal" });
            // A is the only item with an emergency LEO, so it alone tells the two GetLeos
            // overloads apart.
            items[0].AddEmergencyLightEmittingObj(new LightEmittingObjClass { Name = "A emergency" });
            items[2].AddLightEmittingObj(new LightEmittingObjClass { Name = "A1a normal" });
            items[3].AddLightEmittingObj(new LightEmittingObjClass { Name = "B normal" });
            a1a = items[2];
            return product;
        }

        [Fact]
        public void ReadUld_LoadsPhotometryFileAsProduct()
        {
            // The sample photometry file yields one data item and one LEO, both carrying the
            // luminaire name from the file.
            var product = new FileInfo(TestFiles.Path("sample.ldt")).ReadUld();

            Assert.Equal("Test Luminaire", product.GetDataItems().Single().get_ArticleName(0));
            Assert.Equal("Test Luminaire", product.GetLeos().Single().Name);
        }

        [Fact]
        public void ReadUld_MissingFile_Throws()
        {
            // A missing path fails with a wrapped COM error rather than giving an empty product.
            var error = Assert.Throws<WrappedCOMException>(() => new FileInfo(Path.Combine(Path.GetTempPath(), "missing.uld")).ReadUld());
            Assert.Equal("File does not exist", error.Message);
        }

        [Fact]
        public void GetDataItems_DepthFirstOrOnlyTopLevel()
        {
            var product = Tree(out _);

            // Without an argument, nested items are included depth first; false keeps only the
            // product's direct children.
            Assert.Equal(new[] { "A", "A1", "A1a", "B" }, product.GetDataItems().Select(d => d.M3DName));
            Assert.Equal(new[] { "A", "B" }, product.GetDataItems(false).Select(d => d.M3DName));
        }

        [Fact]
        public void GetDataItemsWithIndexes_PreOrderIndexesWithParentAndLevel()
        {
            var indexed = Tree(out _).GetDataItemsWithIndexes()
                .Select(i => (i.DataItem.M3DName, i.HierarchyLevel, i.ParentDataItemIndex, i.DataItemIndex));

            // Indexes are 1-based and assigned in pre-order, and a top-level item has level 0 and
            // parent index 0. Each nesting step raises the level by one, so A1a, the child of A1
            // (index 2), gets level 2, parent 2, index 3.
            Assert.Equal(new[] { ("A", 0, 0, 1), ("A1", 1, 1, 2), ("A1a", 2, 2, 3), ("B", 0, 0, 4) }, indexed);
        }

        [Fact]
        public void GetLeos_AllItemsWithOrWithoutEmergency()
        {
            var product = Tree(out _);

            // IsEmergency is reported as 0 or 1, and an item's emergency LEO follows its normal
            // one before the walk moves on to the next item.
            Assert.Equal(new[] { ("A normal", 0), ("A emergency", 1), ("A1a normal", 0), ("B normal", 0) }, product.GetLeos().Select(l => (l.Name, l.IsEmergency)));
            // Passing false drops the emergency LEOs and keeps the rest in the same order.
            Assert.Equal(new[] { "A normal", "A1a normal", "B normal" }, product.GetLeos(false).Select(l => l.Name));
        }

        [Fact]
        public void GetParentProduct_FromNestedItem()
        {
            var product = Tree(out var a1a);

            // The product is reached from an item two levels deep, not only from a top-level one.
            Assert.Same(product, ((IDataItemDisp8)a1a).GetParentProduct());
        }

        [Fact]
        public void GetModel3Ds_TopLevelModelIsM4D()
        {
            var product = new ProductClass();
            var item = new DataItemClass { M3DName = "body", PositionM3D = new tagVec3D { m_X = 1, m_Y = 2, m_Z = 3 } };
            product.AddDataItem(item);
            var content = Encoding.ASCII.GetBytes("RalneRen ACIS model");
            item.LoadModel3DFromSafearray(content);

            var model = product.GetModel3Ds().Single();

            Assert.True(product.IsM4DProduct());
            // A model on a top-level item makes the product M4D. The model gets a fixed file name
            // and takes its part name from the item's M3DName.
            Assert.Equal((ModelType.M4D, "unknown.m4d", ModelFormat.SatVolume, "body"), (model.ModelType, model.ModelFileName, model.ModelFormat, model.M3DPartName));
            Assert.Equal(content, model.ModelContent);
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, model.Position3D);
        }

        [Fact]
        public void IsM3DProduct_OnlyNestedItemHasModel()
        {
            var product = Tree(out var a1a);
            a1a.LoadModel3DFromSafearray(new byte[] { 1 });

            // A model on a nested item only makes the product M3D but not M4D, while
            // IsModel3DProduct holds for either kind.
            Assert.Equal((false, true, true), (product.IsM4DProduct(), product.IsM3DProduct(), product.IsModel3DProduct()));
        }

        [Fact]
        public void MountingChecks_RecessedIsCeilingOnly()
        {
            var product = new ProductClass { MountingType = (int)MountingType.MT_RECESSED };

            // Recessed maps to ceiling mounting and to none of the other checks.
            Assert.True(product.IsCeillingMounted());
            Assert.False(product.IsFloorMounted() || product.IsWallMounted() || product.IsPoleMounted() || product.IsSurfaceMounted());

            // A product mounted in several ways has each of them; one mounted in no way has none.
            var standingOrPendant = new ProductClass { MountingType = (int)(MountingType.MT_STANDING | MountingType.MT_PENDANT) };
            // The mounting type is a flag set: standing counts as both floor and standing, and
            // pendant counts as ceiling.
            Assert.True(standingOrPendant.IsFloorMounted() && standingOrPendant.IsStandingMounted() && standingOrPendant.IsCeillingMounted());
            var none = new ProductClass { MountingType = (int)MountingType.MT_NONE };
            Assert.False(none.IsFloorMounted() || none.IsWallMounted() || none.IsCeillingMounted() || none.IsPoleMounted());
        }

        [Fact]
        public void Accessories_SavedWithProductAndReadBack()
        {
            var product = new ProductClass();
            product.SaveAccessories(new List<AccessoryCombination>
            {
                new AccessoryCombination { CombinationId = 1, Name = "Grid", Number = "G-1" },
                new AccessoryCombination { CombinationId = 2, Name = "Lens", Number = "L-2", AdditionalText1 = "clear" }
            });
            var loaded = new ProductClass();
            loaded.LoadFromSafearray(product.SaveSafeArray());

            var read = loaded.ReadAccessories();

            // An AdditionalText1 that was never set reads back as null, not as an empty string.
            Assert.Equal(new[] { (1, "Grid", "G-1", (string)null), (2, "Lens", "L-2", "clear") },
                read.Select(c => (c.CombinationId, c.Name, c.Number, c.AdditionalText1)));
        }

        [Fact]
        public void ReadAccessories_ProductWithoutAccessories_Throws()
        {
            // A product with no saved accessories throws instead of returning an empty list.
            Assert.Throws<SerializationException>(() => new ProductClass().ReadAccessories());
        }
    }
}
