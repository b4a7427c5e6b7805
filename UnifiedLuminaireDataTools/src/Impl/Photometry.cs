using System;
using System.Linq;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace UnifiedLuminaireDataTools.Impl.Photometry
{
    public class UldPhotometricObject : IUldPhotometricObject
    {
        /// <summary>Room indices of the ten direct ratios, as in Eulumdat.</summary>
        private static readonly double[] RoomIndices = { 0.6, 0.8, 1.0, 1.25, 1.5, 2.0, 2.5, 3.0, 4.0, 5.0 };

        public string Name { get; set; } = string.Empty;
        public string Manufacturer { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
        public string MeasureProtocol { get; set; } = string.Empty;
        public double MeasureTilt { get; set; }
        public LdtSymmetry Symmetry { get; set; }
        public double CorrectionFactor { get; set; } = 1.0;

        public double[] CAngles { get; set; } = Array.Empty<double>();
        public double[] GAngles { get; set; } = Array.Empty<double>();
        public double CIncrement { get; set; }
        public double GIncrement { get; set; }
        public double[] IntensityValues { get; set; } = Array.Empty<double>();
        public double[] LuminanceValues { get; set; } = Array.Empty<double>();

        public double IMax { get; set; }
        public double CIMax { get; set; }
        public double GIMax { get; set; }
        public double LuminanceMax { get; set; }
        public double CLuminanceMax { get; set; }
        public double GLuminanceMax { get; set; }
        public double[] HalfValueAngles { get; set; } = new double[4];
        public double[] DirectRatios { get; set; } = new double[10];
        public double Eta { get; set; }
        public double EtaAbove { get; set; }
        public double EtaBelow { get; set; } = 100.0;
        public double CutoffAbove { get; set; }
        public double CutoffBelow { get; set; }

        public IUldLightEmittingObject UldLightEmittingObject { get; set; }

        /// <summary>
        /// Computes from the C planes, gamma angles and intensities (cd/klm, symmetry unfolded):
        /// the maximum intensity and its C and gamma; the half-value angles of C0, C90, C180 and
        /// C270 (the gamma beyond the plane's maximum where the intensity falls to half of it);
        /// Eta (light output ratio in % of the lamp flux) and EtaBelow/EtaAbove (the shares of the
        /// luminaire flux going down and up, in %); the direct ratios for the ten room indices;
        /// and the cut-off angles (the gamma, from the nadir resp. the zenith, beyond which that
        /// hemisphere gets no light).
        /// </summary>
        public void CalculateIntensitiesDependentParameters()
        {
            var nC = CAngles.Length;
            var nG = GAngles.Length;
            if (nC == 0 || nG == 0 || IntensityValues.Length < nC * nG)
            {
                return;
            }

            // Maximum over the measured values.
            var maxIndex = 0;
            for (var i = 1; i < nC * nG; i++)
            {
                if (IntensityValues[i] > IntensityValues[maxIndex]) maxIndex = i;
            }
            IMax = IntensityValues[maxIndex];
            CIMax = CAngles[maxIndex / nG];
            GIMax = GAngles[maxIndex % nG];

            HalfValueAngles = new[] { 0.0, 90.0, 180.0, 270.0 }.Select(HalfValueAngle).ToArray();

            // Fluxes of the two hemispheres (lm per klm of lamp flux), midpoint rule on a 5° x 1° grid.
            double down = 0, up = 0;
            const double dC = 5 * Math.PI / 180, dG = Math.PI / 180;
            for (var c = 2.5; c < 360; c += 5)
            {
                for (var g = 0.5; g < 180; g += 1)
                {
                    var flux = Intensity(c, g) * Math.Sin(g * Math.PI / 180) * dG * dC;
                    if (g < 90) down += flux; else up += flux;
                }
            }
            Eta = (down + up) / 10.0;
            EtaBelow = down + up > 0 ? 100.0 * down / (down + up) : 100.0;
            EtaAbove = 100.0 - EtaBelow;

            DirectRatios = RoomIndices.Select(k => DirectRatio(k, down)).ToArray();

            CutoffBelow = 0;
            CutoffAbove = 0;
            for (var g = 0; g < nG; g++)
            {
                var lit = Enumerable.Range(0, nC).Any(c => IntensityValues[c * nG + g] > 0);
                if (!lit) continue;
                if (GAngles[g] <= 90) CutoffBelow = Math.Max(CutoffBelow, GAngles[g]);
                else CutoffAbove = Math.Max(CutoffAbove, 180 - GAngles[g]);
            }
        }

        private double HalfValueAngle(double c)
        {
            var gMax = GAngles[0];
            var iMax = Intensity(c, gMax);
            foreach (var g in GAngles)
            {
                var i = Intensity(c, g);
                if (i > iMax) { iMax = i; gMax = g; }
            }
            if (iMax <= 0) return 0;

            var half = iMax / 2;
            var previousG = gMax;
            var previousI = iMax;
            foreach (var g in GAngles.Where(x => x > gMax))
            {
                var i = Intensity(c, g);
                if (i <= half)
                {
                    return previousG + (g - previousG) * (previousI - half) / (previousI - i);
                }
                previousG = g;
                previousI = i;
            }
            return previousG;
        }

        /// <summary>
        /// The share of the downward flux that reaches the working plane directly, for luminaires
        /// spread evenly under the ceiling of a square room with the given room index (height 1).
        /// </summary>
        private double DirectRatio(double roomIndex, double downwardFlux)
        {
            if (downwardFlux <= 0) return 0;
            var side = 2 * roomIndex;
            const int positions = 5;
            double onPlane = 0;
            const double dC = 5 * Math.PI / 180, dG = Math.PI / 180;
            for (var px = 0; px < positions; px++)
            {
                for (var py = 0; py < positions; py++)
                {
                    var x0 = (px + 0.5) * side / positions;
                    var y0 = (py + 0.5) * side / positions;
                    for (var c = 2.5; c < 360; c += 5)
                    {
                        var cr = c * Math.PI / 180;
                        for (var g = 0.5; g < 90; g += 1)
                        {
                            var gr = g * Math.PI / 180;
                            var x = x0 + Math.Tan(gr) * Math.Cos(cr);
                            var y = y0 + Math.Tan(gr) * Math.Sin(cr);
                            if (x < 0 || x > side || y < 0 || y > side) continue;
                            onPlane += Intensity(c, g) * Math.Sin(gr) * dG * dC;
                        }
                    }
                }
            }
            return onPlane / (positions * positions) / downwardFlux;
        }

        /// <summary>
        /// The intensity at any C and gamma (degrees): the symmetry is unfolded onto the measured
        /// C planes, then interpolated linearly between the neighbouring planes and angles.
        /// </summary>
        internal double Intensity(double c, double g)
        {
            c = Normalize(c);
            switch (Symmetry)
            {
                case LdtSymmetry.RotationalSymmetry:
                    return IntensityInPlane(0, g);
                case LdtSymmetry.C0C180:
                    if (c > 180) c = 360 - c;
                    break;
                case LdtSymmetry.C90C270:
                    if (c > 90 && c < 270) c = Normalize(180 - c);
                    break;
                case LdtSymmetry.C0C90:
                    if (c > 270) c = 360 - c;
                    else if (c > 180) c -= 180;
                    else if (c > 90) c = 180 - c;
                    break;
            }

            var nC = CAngles.Length;
            for (var i = 0; i < nC; i++)
            {
                var c1 = CAngles[i];
                var c2 = i + 1 < nC ? CAngles[i + 1] : CAngles[0] + 360;
                var cc = c < c1 ? c + 360 : c;
                if (Math.Abs(cc - c1) < 1e-9) return IntensityInPlane(i, g);
                if (cc > c1 && cc < c2)
                {
                    var i2 = (i + 1) % nC;
                    var t = (cc - c1) / (c2 - c1);
                    return (1 - t) * IntensityInPlane(i, g) + t * IntensityInPlane(i2, g);
                }
            }
            return IntensityInPlane(0, g);
        }

        private double IntensityInPlane(int cIndex, double g)
        {
            var nG = GAngles.Length;
            if (g <= GAngles[0]) return IntensityValues[cIndex * nG];
            for (var j = 1; j < nG; j++)
            {
                if (g <= GAngles[j])
                {
                    var t = (g - GAngles[j - 1]) / (GAngles[j] - GAngles[j - 1]);
                    return (1 - t) * IntensityValues[cIndex * nG + j - 1] + t * IntensityValues[cIndex * nG + j];
                }
            }
            return 0;
        }

        private static double Normalize(double c)
        {
            c %= 360;
            return c < 0 ? c + 360 : c;
        }
    }
}
