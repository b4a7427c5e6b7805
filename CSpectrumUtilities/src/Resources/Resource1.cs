using System.Resources;

namespace CSpectrumUtilities.Resources
{
    /// <summary>
    /// The strings of Resource1.resx.
    /// </summary>
    internal static class Resource1
    {
        private static readonly ResourceManager resourceMan = new ResourceManager("CSpectrumUtilities.Resources.Resource1", typeof(Resource1).Assembly);

        /// <summary>
        /// The norm spectrum, CIE standard illuminant A, as "wavelength⟨tab⟩intensity" lines.
        /// </summary>
        internal static string Norm => resourceMan.GetString("Norm");

        /// <summary>
        /// Light colours, one "E/name/intensities from 380 nm in 5 nm steps" line each.
        /// </summary>
        internal static string LightColors_en_gb => resourceMan.GetString("LightColors_en_gb");
    }
}
