namespace Landeno.PhotometrySuite.Core
{
    /// <summary>
    /// How the light output ratio of parsed photometry is returned.
    /// </summary>
    public enum LorReturnMode
    {
        /// <summary>The ratio as the file states it.</summary>
        FromFile
    }

    /// <summary>
    /// Symmetry of a light distribution, numbered as the Eulumdat symmetry indicator Isym.
    /// </summary>
    public enum Symmetry
    {
        None = 0,
        VerticalAxis = 1,
        C0C180 = 2,
        C90C270 = 3,
        C0C180C90C270 = 4
    }
}
