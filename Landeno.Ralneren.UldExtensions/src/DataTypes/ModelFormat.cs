namespace Landeno.Ralneren.UldExtensions.DataTypes
{
    /// <summary>
    /// Denotes the different formats of output models
    /// </summary>
    public enum ModelFormat
    {
        /// <summary>
        /// DWG format used in M3D models
        /// </summary>
        Huddle = 0,

        /// <summary>
        /// SAT format used in M4D models
        /// </summary>
        SatVolume = 1,

        /// <summary>
        /// Unknown file format
        /// </summary>
        Unknown = 2
    }
}
