using System.IO;
using Landeno.Ralneren.UnifiedLuminaireData;
using Landeno.Ralneren.LuminaireDataTools;

namespace Landeno.Ralneren.UldExtensions
{
    /// <summary>
    /// Extension methods for creating Ralneren ULD object
    /// </summary>
    public static class UldCreationExtensions
    {
        /// <summary>
        /// Read object from file
        /// </summary>
        /// <param name="fileInfo">File info object with fully qualified path name</param>
        /// <returns><cref>IProductDisp6</cref></returns>
        public static IProductDisp6 ReadUld(this FileInfo fileInfo)
        {
            // The cast throws InvalidCastException if the created object does not implement
            // IProductDisp6.
            return (IProductDisp6)new ULDCreatorClass().CreateFromFile(fileInfo.FullName);
        }
    }
}
