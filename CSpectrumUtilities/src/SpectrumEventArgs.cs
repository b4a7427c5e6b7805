using System;

namespace CSpectrumUtilities
{
    public delegate void SpectrumDataChangedEventHandler(object sender, SpectrumEventArgs e);

    /// <summary>
    /// The pair that changed, or a negative code in both values for a change of the whole
    /// spectrum (see CSpectrum.Name).
    /// </summary>
    public class SpectrumEventArgs : EventArgs
    {
        public SpectrumEventArgs(int wavelength, double intensity)
        {
            Wavelength = wavelength;
            Intensity = intensity;
        }

        public int Wavelength { get; }

        public double Intensity { get; }
    }
}
