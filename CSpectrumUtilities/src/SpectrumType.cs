namespace CSpectrumUtilities
{
    /// <summary>
    /// The kind of a spectrum.
    /// </summary>
    public enum SpectrumType
    {
        EmissionSpectrum
    }
}
