// Stand-in for the native 3D toolbox's enums (3D shape codes, reference planes, joint rotation orders).
namespace M3DToolBox.Impl
{
    /// <summary>
    /// 3D shape codes: same bits as the ULD model's ShapeCode3D.
    /// </summary>
    public enum Shape3dCodes
    {
        None = 0,
        Quader = 1,
        VerticalCylinder = 2,
        HorizontalCylinder = 4,
        Sphere = 8,
        Cone = 16,
        HorizontalCylinderX = 32,
        HorizontalConeY = 64,
        HorizontalConeX = 128
    }

    /// <summary>
    /// Reference planes: same values as the ULD model's ReferencePlane.
    /// </summary>
    public enum Plane3D
    {
        PL3_UNDEFINED = 0,
        PL3_CEILING = 1,
        PL3_FLOOR = 2,
        PL3_WORKPLANE = 4,
        PL3_WALL = 8,
        PL3_PYLON = 16
    }

    /// <summary>
    /// Order of the joint rotations: same values as the ULD model's tagJointRotationOrder.
    /// </summary>
    public enum JointRotationOrder
    {
        XYZ = 0,
        XZY = 1,
        YXZ = 2,
        YZX = 3,
        ZXY = 4,
        ZYX = 5
    }
}
