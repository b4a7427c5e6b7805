using System;
using System.Linq;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Public;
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
            if (nC == 0 || nG == 0 || IntensityValues.Length != nC * nG)
            {
                return;
            }

            var distribution = Module.CreateLightDistribution(null, CAngles, GAngles, IntensityValues,
                (Landeno.PhotometrySuite.Core.Symmetry) (int) Symmetry, 0, false);

            // Maximum over the measured values.
            var maxIndex = 0;
            for (var i = 1; i < nC * nG; i++)
            {
                if (IntensityValues[i] > IntensityValues[maxIndex]) maxIndex = i;
            }
            IMax = IntensityValues[maxIndex];
            CIMax = CAngles[maxIndex / nG];
            GIMax = GAngles[maxIndex % nG];

            HalfValueAngles = new[] { 0.0, 90.0, 180.0, 270.0 }.Select(c => HalfValueAngle(distribution, c)).ToArray();

            // Fluxes of the two hemispheres (lm per klm of lamp flux), midpoint rule on a 5° x 1° grid.
            double down = 0, up = 0;
            const double dC = 5 * Math.PI / 180, dG = Math.PI / 180;
            for (var c = 2.5; c < 360; c += 5)
            {
                for (var g = 0.5; g < 180; g += 1)
                {
                    var flux = distribution.GetIntensity(c, g, false) * Math.Sin(g * Math.PI / 180) * dG * dC;
                    if (g < 90) down += flux; else up += flux;
                }
            }
            Eta = (down + up) / 10.0;
            EtaBelow = down + up > 0 ? 100.0 * down / (down + up) : 100.0;
            EtaAbove = 100.0 - EtaBelow;

            DirectRatios = RoomIndices.Select(k => DirectRatio(distribution, k, down)).ToArray();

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

        private double HalfValueAngle(ILightDistribution distribution, double c)
        {
            var gMax = GAngles[0];
            var iMax = distribution.GetIntensity(c, gMax, false);
            foreach (var g in GAngles)
            {
                var i = distribution.GetIntensity(c, g, false);
                if (i > iMax) { iMax = i; gMax = g; }
            }
            if (iMax <= 0) return 0;

            var half = iMax / 2;
            var previousG = gMax;
            var previousI = iMax;
            foreach (var g in GAngles.Where(x => x > gMax))
            {
                var i = distribution.GetIntensity(c, g, false);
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
        private static double DirectRatio(ILightDistribution distribution, double roomIndex, double downwardFlux)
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
                            onPlane += distribution.GetIntensity(c, g, false) * Math.Sin(gr) * dG * dC;
                        }
                    }
                }
            }
            return onPlane / (positions * positions) / downwardFlux;
        }
    }
}
