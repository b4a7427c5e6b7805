using System;
using System.Globalization;
using System.Windows.Forms;

namespace CSpectrumUtilities
{
    /// <summary>
    /// One point of a spectrum: a wavelength in nm and its intensity. Pairs are ordered by
    /// wavelength and are equal when wavelength and intensity both are.
    /// </summary>
    public class CSpectrumDataPair : IComparable<CSpectrumDataPair>
    {
        public int Wavelength { get; set; }

        public double Intensity { get; set; }

        public CSpectrumDataPair()
        {
        }

        public CSpectrumDataPair(int wavelength, double intensity)
        {
            Wavelength = wavelength;
            Intensity = intensity;
        }

        /// <summary>
        /// Reads a line "wavelength⟨tab or space⟩intensity", as ToString writes it.
        /// </summary>
        public CSpectrumDataPair(string vals)
            : this(vals.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
        }

        /// <summary>
        /// vals[0] is the wavelength, vals[1] the intensity. A value that is missing, does not
        /// parse or lies below 300 nm or 0 becomes -1, which CSpectrum.Add refuses.
        /// </summary>
        public CSpectrumDataPair(string[] vals)
        {
            Wavelength = vals.Length > 0 && int.TryParse(vals[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int wavelength) && wavelength >= 300 ? wavelength : -1;
            Intensity = vals.Length > 1 && double.TryParse(vals[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double intensity) && intensity >= 0 ? intensity : -1;
        }

        /// <summary>
        /// Reads a row as CSpectrum.ToRows makes it: cell 1 the wavelength, cell 2 the intensity.
        /// </summary>
        public CSpectrumDataPair(DataGridViewRow row)
            : this(new[] { Convert.ToString(row.Cells[1].Value, CultureInfo.InvariantCulture), Convert.ToString(row.Cells[2].Value, CultureInfo.InvariantCulture) })
        {
        }

        public int CompareTo(CSpectrumDataPair other)
        {
            return Wavelength.CompareTo(other.Wavelength);
        }

        public override bool Equals(object obj)
        {
            return obj is CSpectrumDataPair pair && pair.Wavelength == Wavelength && pair.Intensity == Intensity;
        }

        public override int GetHashCode()
        {
            return Wavelength.GetHashCode() ^ Intensity.GetHashCode();
        }

        /// <summary>
        /// "wavelength⟨tab⟩intensity" in the invariant culture; the string constructor reads it back.
        /// </summary>
        public override string ToString()
        {
            return Wavelength.ToString(CultureInfo.InvariantCulture) + "\t" + Intensity.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
