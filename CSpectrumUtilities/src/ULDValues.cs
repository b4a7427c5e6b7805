namespace CSpectrumUtilities
{
    /// <summary>
    /// The raw pairs of a spectrum as arrays, for the ULD model (CSpectrum.ConvertToULDValues).
    /// </summary>
    public struct ULDValues
    {
        public int m_iEntryCount;
        public int[] m_arriWavelengthes;
        public double[] m_arrdIntensities;
    }
}
