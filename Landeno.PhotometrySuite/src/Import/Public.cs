using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Import.Public
{
    public enum PhotometryFileType
    {
        Unknown,
        /// <summary>Eulumdat.</summary>
        Ldt,
        /// <summary>IES LM-63.</summary>
        Ies
    }

    public interface IPhotometryFileTypeDetector
    {
        /// <summary>The format of a file's content, found from its text.</summary>
        PhotometryFileType Detect(byte[] content);
    }

    public interface IPhotometryParser
    {
        /// <summary>Whether photometry whose lamps have no luminous flux is read (default: refused).</summary>
        void AllowLuminousFluxZero(bool allow);

        /// <summary>
        /// Reads Eulumdat or IES LM-63 content. Throws <see cref="System.IO.InvalidDataException"/>
        /// for content of another kind, broken content and (unless allowed) zero flux.
        /// </summary>
        IPhotometryData Parse(byte[] content);
    }
}
