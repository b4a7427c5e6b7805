namespace Landeno.PhotometryExport.Model.Enumerations
{
    /// <summary>
    /// Enumeration of the available symmetry options
    /// </summary>
    public enum SymmetryIndicators
    {
        /// <summary>
        /// No symmetry
        /// </summary>
        None = 0,

        /// <summary>
        /// Rotationally symmetrical
        /// </summary>
        Rotationally = 1,

        /// <summary>
        /// Symmetrical around the X axis; ray yield from 0 to 90 degrees in fY.
        /// </summary>
        TwoAxisSymmetry = 2,

        /// <summary>
        /// Symmetrical around C0-C180 plane, ray output 0 - 180 degrees
        /// </summary>
        C0C180Symmetry = 3,

        /// <summary>
        /// Symmetrical around C90-C270 plane, ray output 0 - 180 degrees
        /// </summary>
        C90C270Symmetry = 4
    }
}
