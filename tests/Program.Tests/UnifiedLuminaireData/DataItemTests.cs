/*
 * Builds a product with a parent data item and one nested child, and gives them dimensions,
 * positions, a rotation, child axis limits and rotation order, normal and emergency light emitting
 * objects, and child model bytes. It saves the product to a safearray, loads that into a new
 * product, and checks every value again on the reloaded parent and child.
 */
using System.IO;
using Landeno.Ralneren.M3DToolBox;
using Landeno.Ralneren.UnifiedLuminaireData;
using Xunit;

namespace Program.Tests.UnifiedLuminaireData
{
    public class DataItemTests
    {
        [Fact]
        public void NestedItems_KeepGeometryRotationLeosAndModelThroughSaveAndLoad()
        {
            var product = new ProductClass();
            var parent = new DataItemClass { Length = 1200, Width = 300, Height = 80, PositionM3D = new tagVec3D { m_X = 1 } };
            var child = new DataItemClass { PositionM3D = new tagVec3D { m_Y = 2 } };
            product.AddDataItem(parent);
            ((IDataItem7)parent).AddDataItem(child);
            parent.set_Rotation(new tagVec3D { m_Z = 90 });
            child.YAxisRotateParams = new tagAxisRotateParameters { bIsRotatable = 1, dMin = -45, dMax = 45, dStep = 15, dDefaultAngle = 0 };
            child.RotationOrder = tagJointRotationOrder.RotationOrderZYX;
            parent.AddLightEmittingObj(new LightEmittingObjClass { Name = "normal" });
            parent.AddEmergencyLightEmittingObj(new LightEmittingObjClass { Name = "emergency" });
            child.LoadModel3DFromSafearray((object)new byte[] { 1, 2, 3 });

            var loaded = new ProductClass();
            loaded.LoadFromSafearray(product.SaveSafeArray());
            // Index 0 is the parent, the only top-level item added, and the child is reached
            // through it.
            var p = (DataItem)loaded.get_DataItem(0);
            var c = (DataItem)((IDataItem7)p).get_DataItem(0);

            Assert.Equal((1200.0, 300.0, 80.0), (p.Length, p.Width, p.Height));
            Assert.Equal(90.0, p.get_Rotation().m_Z);
            // The expected (1, 2) joins the parent's X of 1 with the child's own Y of 2.
            Assert.Equal((1.0, 2.0), (c.AbsolutePositionM3D.m_X, c.AbsolutePositionM3D.m_Y));
            Assert.Equal((1, -45.0, 45.0, 15.0, 0.0), (c.YAxisRotateParams.bIsRotatable, c.YAxisRotateParams.dMin, c.YAxisRotateParams.dMax, c.YAxisRotateParams.dStep, c.YAxisRotateParams.dDefaultAngle));
            Assert.Equal(tagJointRotationOrder.RotationOrderZYX, c.RotationOrder);
            Assert.Equal("00", c.NestingIdentifier);
            Assert.Equal("normal", p.get_LightEmittingObj(0).Name);
            Assert.Equal("emergency", p.get_EmergencyLightEmittingObj(0).Name);
            // The model comes back as a file, so a temporary path holds it for comparison with the
            // bytes loaded earlier.
            var model = Path.GetTempFileName();
            c.SaveModel3D(model);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(model));
            File.Delete(model);
        }
    }
}
