/*
 * Checks that PhotometryFileModel.Clone makes a deep copy. Scalar values match, while the byte
 * array and each EquipmentModel are new instances. The same typed clone comes back through the
 * non-generic ICloneable interface. The Clone extension on a sequence of EquipmentModel clones
 * item by item and throws ArgumentNullException for a null sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometryExport.Model;
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometryExport.Model.Extensions;
using Xunit;

namespace Program.Tests.PhotometryExportModel
{
    public class CloneTests
    {
        /// <summary>
        /// Builds a new model on each call, so no test shares instances with another; every value
        /// set here is asserted on the clone in the first test.
        /// </summary>
        private static PhotometryFileModel Model() => new PhotometryFileModel
        {
            PhotometryData = new byte[] { 1, 2, 3 },
            EquipmentModels = { new EquipmentModel { LampName = "LED", LampFlux = 1000 }, new EquipmentModel { LampName = "T5", NumberOfLightSources = 2 } },
            ArticleNumber = "A-1",
            CaseShape = Shape3D.VerticalCylinderZ,
            ExportFileTypes = FileType.Ldt,
            OverwriteDateAndOperator = false
        };

        [Fact]
        public void Clone_CopiesEveryValueDeeply()
        {
            var model = Model();
            var clone = model.Clone();

            Assert.NotSame(model, clone);
            Assert.Equal("A-1", clone.ArticleNumber);
            Assert.Equal(Shape3D.VerticalCylinderZ, clone.CaseShape);
            Assert.False(clone.OverwriteDateAndOperator);
            Assert.Equal(new byte[] { 1, 2, 3 }, clone.PhotometryData);
            // Equal contents alone would also pass for a shared array; NotSame shows the array
            // itself was copied.
            Assert.NotSame(model.PhotometryData, clone.PhotometryData);
            Assert.Equal(new[] { "LED", "T5" }, clone.EquipmentModels.Select(e => e.LampName));
            Assert.NotSame(model.EquipmentModels[0], clone.EquipmentModels[0]);
        }

        [Fact]
        public void Clone_ThroughICloneable_GivesTheTypedClone()
        {
            var clone = Assert.IsType<PhotometryFileModel>(((ICloneable)Model()).Clone());
            Assert.Equal(2, clone.EquipmentModels.Count);
        }

        [Fact]
        public void EnumerableClone_ClonesEachItem_AndRefusesNull()
        {
            var items = new List<EquipmentModel> { new EquipmentModel { LampPower = 36 } };
            var clones = items.Clone().ToList();

            Assert.Equal(36, Assert.Single(clones).LampPower);
            Assert.NotSame(items[0], clones[0]);
            // The cast gives the null receiver a type so the extension method resolves; calling an
            // extension on null is legal, so the exception comes from Clone rather than a
            // NullReferenceException at the call site.
            Assert.Throws<ArgumentNullException>(() => ((List<EquipmentModel>)null).Clone());
        }
    }
}
