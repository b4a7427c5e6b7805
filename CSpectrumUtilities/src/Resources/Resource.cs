using System.Drawing;

namespace CSpectrumUtilities.Resources
{
    /// <summary>
    /// The images of the spectrum drawing.
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// The background of CSpectrum.DrawSpectrumToBitmap, drawn scaled under the curve. The art is
        /// missing: a blank placeholder of 400 × 200 pixels, one pixel per nanometre from 380 to 780 nm.
        /// </summary>
        internal static Bitmap SpectrumBackground => new Bitmap(400, 200);
    }
}
