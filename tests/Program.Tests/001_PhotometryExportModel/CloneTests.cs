using System.Linq;
using Landeno.PhotometryExport.Model;
using Landeno.PhotometryExport.Model.Enumerations;
using Xunit;

namespace Program.Tests.PhotometryExportModel
{
    public class CloneTests
    {
        [Fact]
        public void Clone_CopiesEveryValueDeeply()
        {
            var model = new PhotometryFileModel
            {
                PhotometryData = new byte[] { 1, 2, 3 },
                EquipmentModels = { new EquipmentModel { LampName = "LED" }, new EquipmentModel { LampName = "T5" } },
                ArticleNumber = "A-1",
                CaseShape = Shape3D.VerticalCylinderZ,
                OverwriteDateAndOperator = false
            };
            var clone = model.Clone();

            Assert.Equal(("A-1", Shape3D.VerticalCylinderZ, false), (clone.ArticleNumber, clone.CaseShape, clone.OverwriteDateAndOperator));
            Assert.Equal(new byte[] { 1, 2, 3 }, clone.PhotometryData);
            Assert.NotSame(model.PhotometryData, clone.PhotometryData);
            Assert.Equal(new[] { "LED", "T5" }, clone.EquipmentModels.Select(e => e.LampName));
            Assert.NotSame(model.EquipmentModels[0], clone.EquipmentModels[0]);
        }
    }
}
