/*
 * A disposable product that says whether a file path or a byte array is readable.
 */
using System;

namespace UnifiedLuminaireDataTools.Abstract.Sld
{
    public interface ISldProduct : IDisposable
    {
        bool IsFileReadable(string file);
        bool IsFileReadable(byte[] data);
    }
}
