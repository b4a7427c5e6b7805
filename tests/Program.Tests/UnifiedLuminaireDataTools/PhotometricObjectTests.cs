/*
 * Checks the values a photometric object derives from its intensity table, using a cosine
 * downlight with one or three C planes. It also checks the reference plane a product takes from
 * its mounting type. Intensities are stored C plane by C plane, n = GAngles.Length values each, so
 * index c * n + g addresses plane c at gamma step g.
 */
using System;
using System.Linq;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.Photometry;
using Xunit;

namespace Program.Tests.UnifiedLuminaireDataTools
{
    public class PhotometricObjectTests
    {
        /// <summary>
        /// A rotationally symmetric downlight with I = 1000/π · cos γ cd/klm: all lamp flux goes
        /// down, the maximum is at the nadir, and cos γ = 0.5 at 60°.
        /// </summary>
        private static UldPhotometricObject Cosine(LdtSymmetry symmetry, double[] cAngles)
        {
            // Gamma runs from 0° to 180° in 5° steps, 37 angles in all, and from 90° on the
            // intensity is zero.
            var g = Enumerable.Range(0, 37).Select(i => i * 5.0).ToArray();
            return new UldPhotometricObject
            {
                Symmetry = symmetry,
                CAngles = cAngles,
                GAngles = g,
                IntensityValues = cAngles.SelectMany(_ => g.Select(x => x < 90 ? 1000 / Math.PI * Math.Cos(x * Math.PI / 180) : 0)).ToArray()
            };
        }

        [Fact]
        public void DependentParameters_OfACosineDownlight()
        {
            var photometry = Cosine(LdtSymmetry.RotationalSymmetry, new[] { 0.0 });

            photometry.CalculateIntensitiesDependentParameters();

            // The maximum lies at C0, γ0 and equals 1000/π ≈ 318.3.
            Assert.Equal((1000 / Math.PI, 0.0, 0.0), (photometry.IMax, photometry.CIMax, photometry.GIMax));
            Assert.All(photometry.HalfValueAngles, a => Assert.Equal(60, a, 0));
            // The flux is 2π · (1000/π) · ∫ cos γ sin γ dγ over 0..90°, which is 1000 lm per klm,
            // so all of it, 100 %, goes downward.
            Assert.Equal(100, photometry.Eta, 0);
            Assert.Equal((100.0, 0.0), (Math.Round(photometry.EtaBelow, 6), Math.Round(photometry.EtaAbove, 6)));
            // The 90° value is already zero, so 85° is the last downward angle with light.
            Assert.Equal((85.0, 0.0), (photometry.CutoffBelow, photometry.CutoffAbove));
            Assert.Equal(10, photometry.DirectRatios.Length);
            // The ten direct ratios must rise strictly from each entry to the next.
            Assert.True(photometry.DirectRatios.Zip(photometry.DirectRatios.Skip(1), (a, b) => a < b).All(x => x));
            Assert.InRange(photometry.DirectRatios[9], 0.8, 1.0);
        }

        [Fact]
        public void DependentParameters_UnfoldTheSymmetry()
        {
            // Measured C0..C90 only (quarter symmetry), with no light in the C90 plane: C180 mirrors
            // C0 and C270 mirrors C90; between C45 and C90 the light falls off linearly.
            var photometry = Cosine(LdtSymmetry.C0C90, new[] { 0.0, 45.0, 90.0 });
            var n = photometry.GAngles.Length;
            for (var g = 0; g < n; g++)
            {
                // Row 2 is the C90 plane, so indexes 2n to 3n−1 are set to zero.
                photometry.IntensityValues[2 * n + g] = 0;
            }

            photometry.CalculateIntensitiesDependentParameters();

            // The four half-value angles alternate between 60° and 0°: the planes mirrored from C0
            // keep the cosine, and the dark ones have none.
            Assert.Equal(new[] { 60.0, 0.0, 60.0, 0.0 }, photometry.HalfValueAngles.Select(a => Math.Round(a)));
            // Once unfolded, half of each quadrant gives full light and the other half falls
            // linearly to zero, averaging 0.5. So Eta is (1 + 0.5) / 2 = 75 %.
            Assert.Equal(75, photometry.Eta, 0);
        }

        [Theory]
        [InlineData(UldMountingTypes.Recessed | UldMountingTypes.Pendant, UldReferencePlanes.Ceiling)]
        [InlineData(UldMountingTypes.FloorRecessed, UldReferencePlanes.Floor)]
        [InlineData(UldMountingTypes.PylonTop, UldReferencePlanes.Pylon)]
        [InlineData(UldMountingTypes.None, UldReferencePlanes.PlaneUndefined)]
        public void ReferencePlane_FollowsTheMountingType(UldMountingTypes mounting, UldReferencePlanes plane)
        {
            // A combined recessed and pendant mounting still gives the ceiling plane, and None
            // gives PlaneUndefined.
            Assert.Equal(plane, new UldProduct { MountingType = mounting }.GetReferencePlaneFromMountingType());
        }
    }
}
