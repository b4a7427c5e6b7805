using System;
using static CSpectrumUtilities.CColorTools;

namespace CSpectrumUtilities
{
    /// <summary>
    /// The general colour rendering index Ra of CIE 13.3: the eight test colour samples are lit by
    /// the spectrum and by a reference of the same correlated colour temperature (Planckian below
    /// 5000 K, CIE daylight from 5000 K), the samples under the spectrum are adapted to the
    /// reference white (von Kries), and their U*V*W* colour differences give R1 to R8, whose mean
    /// is Ra.
    /// </summary>
    public class ColorRenderingCalculator : IDisposable
    {
        private CSpectrum m_Spectrum;

        public ColorRenderingCalculator(CSpectrum spectrum)
        {
            m_Spectrum = spectrum;
        }

        /// <summary>
        /// Calculates Ra, rounded.
        /// </summary>
        /// <returns>Ra, or -1 if the spectrum has no colour temperature.</returns>
        public int Calculate()
        {
            CSpectrum test = m_Spectrum.Interpolate();
            double cct = test.ColorTemperatureFromSpectrum();
            if (cct <= 0)
                return -1;

            CSpectrum reference = new CSpectrum();
            reference.MakeNullSpectrum();
            if (cct < 5000)
                reference.CreateBlackBodySpectrum(cct);
            else
                reference.CreateDaylightSpectrum(cct);

            double[] r = UVY(reference, null), k = UVY(test, null);
            double cr = C(r), dr = D(r), ck = C(k), dk = D(k);
            double sum = 0;
            foreach (double[] sample in TestColorSamples)
            {
                double[] ri = UVY(reference, sample), ki = UVY(test, sample);
                // von Kries adaptation of the sample under the spectrum to the reference white.
                double c = cr / ck * C(ki), d = dr / dk * D(ki);
                double den = 16.518 + 1.481 * c - d;
                double[] adapted = { (10.872 + 0.404 * c - 4 * d) / den, 5.520 / den, ki[2] };

                double[] a = UVW(ri, r), b = UVW(adapted, r);
                double dE = Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]) + (a[2] - b[2]) * (a[2] - b[2]));
                sum += 100 - 4.6 * dE;
            }
            return (int)Math.Round(sum / TestColorSamples.Length);
        }

        public void Dispose()
        {
            m_Spectrum = null;
        }

        /// <summary>
        /// CIE 1960 u, v and the luminance factor Y (the source itself = 100) of a sample
        /// (null: the source itself) under a source on the 81-point grid from 380 nm.
        /// </summary>
        private static double[] UVY(CSpectrum source, double[] reflectance)
        {
            double X = 0, Y = 0, Z = 0, Ysource = 0;
            for (int i = 0; i < 81; i++)
            {
                double s = source[i].Intensity;
                double sr = s * (reflectance == null ? 1 : reflectance[i]);
                X += sr * CIEOriginalColorMatchTableXYZ[i][0];
                Y += sr * CIEOriginalColorMatchTableXYZ[i][1];
                Z += sr * CIEOriginalColorMatchTableXYZ[i][2];
                Ysource += s * CIEOriginalColorMatchTableXYZ[i][1];
            }
            double den = X + 15 * Y + 3 * Z;
            return new[] { 4 * X / den, 6 * Y / den, 100 * Y / Ysource };
        }

        private static double C(double[] uv)
        {
            return (4 - uv[0] - 10 * uv[1]) / uv[1];
        }

        private static double D(double[] uv)
        {
            return (1.708 * uv[1] + 0.404 - 1.481 * uv[0]) / uv[1];
        }

        /// <summary>
        /// CIE 1964 U*, V*, W* of a sample (u, v, Y) against the white (u, v).
        /// </summary>
        private static double[] UVW(double[] sample, double[] white)
        {
            double W = 25 * Math.Pow(sample[2], 1.0 / 3) - 17;
            return new[] { 13 * W * (sample[0] - white[0]), 13 * W * (sample[1] - white[1]), W };
        }

        /// <summary>
        /// Spectral radiance factors of the CIE 13.3 test colour samples TCS01 to TCS08 (Munsell
        /// notation and name), 380 to 780 nm in 5 nm steps.
        /// </summary>
        private static readonly double[][] TestColorSamples = {
            // TCS01, 7.5 R 6/4, light greyish red
            new double[] { 0.219, 0.239, 0.252, 0.256, 0.256, 0.254, 0.252, 0.248, 0.244, 0.240, 0.237, 0.232, 0.230, 0.226, 0.225, 0.222, 0.220, 0.218, 0.216, 0.214, 0.214,
                0.214, 0.216, 0.218, 0.223, 0.225, 0.226, 0.226, 0.225, 0.225, 0.227, 0.230, 0.236, 0.245, 0.253, 0.262, 0.272, 0.283, 0.298, 0.318, 0.341, 0.367,
                0.390, 0.409, 0.424, 0.435, 0.442, 0.448, 0.450, 0.451, 0.451, 0.451, 0.451, 0.451, 0.450, 0.450, 0.451, 0.451, 0.453, 0.454, 0.455, 0.457, 0.458,
                0.460, 0.462, 0.463, 0.464, 0.465, 0.466, 0.466, 0.466, 0.466, 0.467, 0.467, 0.467, 0.467, 0.467, 0.467, 0.467, 0.467, 0.467 },
            // TCS02, 5 Y 6/4, dark greyish yellow
            new double[] { 0.070, 0.079, 0.089, 0.101, 0.111, 0.116, 0.118, 0.120, 0.121, 0.122, 0.122, 0.122, 0.123, 0.124, 0.127, 0.128, 0.131, 0.134, 0.138, 0.143, 0.150,
                0.159, 0.174, 0.190, 0.207, 0.225, 0.242, 0.253, 0.260, 0.264, 0.267, 0.269, 0.272, 0.276, 0.282, 0.289, 0.299, 0.309, 0.322, 0.329, 0.335, 0.339,
                0.341, 0.341, 0.342, 0.342, 0.342, 0.341, 0.341, 0.339, 0.339, 0.338, 0.338, 0.337, 0.336, 0.335, 0.334, 0.332, 0.332, 0.331, 0.331, 0.330, 0.329,
                0.328, 0.328, 0.327, 0.326, 0.325, 0.324, 0.324, 0.324, 0.323, 0.322, 0.321, 0.320, 0.318, 0.316, 0.315, 0.315, 0.314, 0.314 },
            // TCS03, 5 GY 6/8, strong yellow green
            new double[] { 0.065, 0.068, 0.070, 0.072, 0.073, 0.073, 0.074, 0.074, 0.074, 0.073, 0.073, 0.073, 0.073, 0.073, 0.074, 0.075, 0.077, 0.080, 0.085, 0.094, 0.109,
                0.126, 0.148, 0.172, 0.198, 0.221, 0.241, 0.260, 0.278, 0.302, 0.339, 0.370, 0.392, 0.399, 0.400, 0.393, 0.380, 0.365, 0.349, 0.332, 0.315, 0.299,
                0.285, 0.272, 0.264, 0.257, 0.252, 0.247, 0.241, 0.235, 0.229, 0.224, 0.220, 0.217, 0.216, 0.216, 0.219, 0.224, 0.230, 0.238, 0.251, 0.269, 0.288,
                0.312, 0.340, 0.366, 0.390, 0.412, 0.431, 0.447, 0.460, 0.472, 0.481, 0.488, 0.493, 0.497, 0.500, 0.502, 0.505, 0.510, 0.516 },
            // TCS04, 2.5 G 6/6, moderate yellowish green
            new double[] { 0.074, 0.083, 0.093, 0.105, 0.116, 0.121, 0.124, 0.126, 0.128, 0.131, 0.135, 0.139, 0.144, 0.151, 0.161, 0.172, 0.186, 0.205, 0.229, 0.254, 0.281,
                0.308, 0.332, 0.352, 0.370, 0.383, 0.390, 0.394, 0.395, 0.392, 0.385, 0.377, 0.367, 0.354, 0.341, 0.327, 0.312, 0.296, 0.280, 0.263, 0.247, 0.229,
                0.214, 0.198, 0.185, 0.175, 0.169, 0.164, 0.160, 0.156, 0.154, 0.152, 0.151, 0.149, 0.148, 0.148, 0.148, 0.149, 0.151, 0.154, 0.158, 0.162, 0.165,
                0.168, 0.170, 0.171, 0.170, 0.168, 0.166, 0.164, 0.164, 0.165, 0.168, 0.172, 0.177, 0.181, 0.185, 0.189, 0.192, 0.194, 0.197 },
            // TCS05, 10 BG 6/4, light bluish green
            new double[] { 0.295, 0.306, 0.310, 0.312, 0.313, 0.315, 0.319, 0.322, 0.326, 0.330, 0.334, 0.339, 0.346, 0.352, 0.360, 0.369, 0.381, 0.394, 0.403, 0.410, 0.415,
                0.418, 0.419, 0.417, 0.413, 0.409, 0.403, 0.396, 0.389, 0.381, 0.372, 0.363, 0.353, 0.342, 0.331, 0.320, 0.308, 0.296, 0.284, 0.271, 0.260, 0.247,
                0.232, 0.220, 0.210, 0.200, 0.194, 0.189, 0.185, 0.183, 0.180, 0.177, 0.176, 0.175, 0.175, 0.175, 0.175, 0.177, 0.180, 0.183, 0.186, 0.189, 0.192,
                0.195, 0.199, 0.200, 0.199, 0.198, 0.196, 0.195, 0.195, 0.196, 0.197, 0.200, 0.203, 0.205, 0.208, 0.212, 0.215, 0.217, 0.219 },
            // TCS06, 5 PB 6/8, light blue
            new double[] { 0.151, 0.203, 0.265, 0.339, 0.410, 0.464, 0.492, 0.508, 0.517, 0.524, 0.531, 0.538, 0.544, 0.551, 0.556, 0.556, 0.554, 0.549, 0.541, 0.531, 0.519,
                0.504, 0.488, 0.469, 0.450, 0.431, 0.414, 0.395, 0.377, 0.358, 0.341, 0.325, 0.309, 0.293, 0.279, 0.265, 0.253, 0.241, 0.234, 0.227, 0.225, 0.222,
                0.221, 0.220, 0.220, 0.220, 0.220, 0.220, 0.223, 0.227, 0.233, 0.239, 0.244, 0.251, 0.258, 0.263, 0.268, 0.273, 0.278, 0.281, 0.283, 0.286, 0.291,
                0.296, 0.302, 0.313, 0.325, 0.338, 0.351, 0.364, 0.376, 0.389, 0.401, 0.413, 0.425, 0.436, 0.447, 0.458, 0.469, 0.477, 0.485 },
            // TCS07, 2.5 P 6/8, light violet
            new double[] { 0.378, 0.459, 0.524, 0.546, 0.551, 0.555, 0.559, 0.560, 0.561, 0.558, 0.556, 0.551, 0.544, 0.535, 0.522, 0.506, 0.488, 0.469, 0.448, 0.429, 0.408,
                0.385, 0.363, 0.341, 0.324, 0.311, 0.301, 0.291, 0.283, 0.273, 0.265, 0.260, 0.257, 0.257, 0.259, 0.260, 0.260, 0.258, 0.256, 0.254, 0.254, 0.259,
                0.270, 0.284, 0.302, 0.324, 0.344, 0.362, 0.377, 0.389, 0.400, 0.410, 0.420, 0.429, 0.438, 0.445, 0.452, 0.457, 0.462, 0.466, 0.468, 0.470, 0.473,
                0.477, 0.483, 0.489, 0.496, 0.503, 0.511, 0.518, 0.525, 0.532, 0.539, 0.546, 0.553, 0.559, 0.565, 0.570, 0.575, 0.578, 0.581 },
            // TCS08, 10 P 6/8, light reddish purple
            new double[] { 0.104, 0.129, 0.170, 0.240, 0.319, 0.416, 0.462, 0.482, 0.490, 0.488, 0.482, 0.473, 0.462, 0.450, 0.439, 0.426, 0.413, 0.397, 0.382, 0.366, 0.352,
                0.337, 0.325, 0.310, 0.299, 0.289, 0.283, 0.276, 0.270, 0.262, 0.256, 0.251, 0.250, 0.251, 0.254, 0.258, 0.264, 0.269, 0.272, 0.274, 0.278, 0.284,
                0.295, 0.316, 0.348, 0.384, 0.434, 0.482, 0.528, 0.568, 0.604, 0.629, 0.648, 0.663, 0.676, 0.685, 0.693, 0.700, 0.705, 0.709, 0.712, 0.715, 0.717,
                0.719, 0.721, 0.720, 0.719, 0.722, 0.725, 0.727, 0.729, 0.730, 0.730, 0.730, 0.730, 0.730, 0.730, 0.730, 0.730, 0.730, 0.730 }
        };
    }
}
