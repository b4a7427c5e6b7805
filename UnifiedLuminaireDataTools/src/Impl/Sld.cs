using UnifiedLuminaireDataTools.Abstract.Sld;

namespace UnifiedLuminaireDataTools.Impl.Sld
{
    /// <summary>
    /// A product of the SLD kind. No SLD layout is known to this library, so no file or byte array
    /// counts as readable.
    /// </summary>
    public class SldProduct : ISldProduct
    {
        public bool IsFileReadable(string file) => false;

        public bool IsFileReadable(byte[] data) => false;

        public void Dispose()
        {
        }
    }
}
