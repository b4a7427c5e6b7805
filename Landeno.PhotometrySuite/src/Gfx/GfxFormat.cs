namespace Landeno.PhotometrySuite.Gfx.Factory
{
    /// <summary>
    /// Picture formats the suite's charts are written in.
    /// </summary>
    public enum GfxFormat
    {
        GF_BMP,
        GF_JPG,
        GF_PNG,
        PNG = GF_PNG
    }
}
