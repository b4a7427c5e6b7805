using Landeno.PhotometrySuite.Core;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Extensions
{
    public static class LdtSymmetryExtensions
    {
        /// <summary>
        /// Both enums carry the Eulumdat symmetry indicator, so the number is kept.
        /// </summary>
        public static Symmetry ToPhotometrySuite(this LdtSymmetry symmetry) => (Symmetry) (int) symmetry;
    }
}
