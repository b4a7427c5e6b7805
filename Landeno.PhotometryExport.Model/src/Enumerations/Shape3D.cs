namespace Landeno.PhotometryExport.Model.Enumerations
{
    /// <summary>
    /// An enumeration representing the supported 3D shapes supported by IES
    /// </summary>
    public enum Shape3D : short
    {
        /// <summary>
        /// No valid 3D shape exists
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// No 3D shape is defined
        /// </summary>
        None = 0,

        /// <summary>
        /// Rectangle
        /// </summary>
        Cube = 1,

        /// <summary>
        /// Vertical Cylinder (Z orientation), e.g. a floor lamp with a Z-axis of 2.0 and a diameter of 0.1
        /// </summary>
        VerticalCylinderZ = 1 << 1,

        /// <summary>
        /// Horizontal Cylinder (Z orientation), e.g. a TL tube with a Y-axis of 2.0, a X-axis of 0.03 and a Z-axis of 0.01
        /// </summary>
        /// <remarks>
        /// When mounting a TL tube electronics 2 are produced at each end, i.e. if you enter one metre you should have a 1.2 metre long TL tube.
        /// </remarks>
        HorizontalCylinderZ = 1 << 2,

        /// <summary>
        /// A spherical shape with a defined diameter
        /// </summary>
        Sphere = 1 << 3,

        /// <summary>
        /// A cone with a defined height
        /// </summary>
        /// <remarks>
        /// A tapered light emitting spherical cap at positive to negative infinity
        /// </remarks>
        ConeZ = 1 << 4,

        /// <summary>
        /// The horizontal cylinder x
        /// </summary>
        HorizontalCylinderX = 1 << 5,

        /// <summary>
        /// The horizontal cone y
        /// </summary>
        HorizontalConeY = 1 << 6,

        /// <summary>
        /// The horizontal cone x
        /// </summary>
        HorizontalConeX = 1 << 7
    }
}
