using System;

namespace UnifiedLuminaireDataTools.Abstract.Mountings
{
    public interface IMountingParameterContainer
    {
        double DefaultDistance { get; set; }
        double DefaultMountingHeight { get; set; }
    }

    /// <summary>
    /// Mounting types: single bits, the same values as the model's MountingType.
    /// </summary>
    [Flags]
    public enum UldMountingTypes
    {
        None = 0,
        SurfaceMounted = 1,
        Standing = 2,
        WallMounted = 4,
        Recessed = 8,
        Pendant = 16,
        WorkingPlane = 32,
        WallRecessed = 64,
        FloorRecessed = 128,
        PylonAnnexe = 256,
        PylonTop = 512,
        CableSpanned = 1024,
        Floodlight = 2048
    }

    /// <summary>
    /// Same values as the model's ReferencePlane.
    /// </summary>
    public enum UldReferencePlanes
    {
        PlaneUndefined = 0,
        Ceiling = 1,
        Floor = 2,
        WorkingPlane = 4,
        Wall = 8,
        Pylon = 16
    }
}
