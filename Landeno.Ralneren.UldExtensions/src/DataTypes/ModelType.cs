namespace Landeno.Ralneren.UldExtensions.DataTypes
{
    /// <summary>
    /// Model type
    /// </summary>
    public enum ModelType
    {
        /// <summary>
        /// M3D product
        /// </summary>
        M3D = 0,

        /// <summary>
        /// M4D product
        /// </summary>
        M4D = 1
    }
}
