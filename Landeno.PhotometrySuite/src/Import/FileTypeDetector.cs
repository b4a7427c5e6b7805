using System;
using System.Linq;
using Landeno.PhotometrySuite.Import.Public;

namespace Landeno.PhotometrySuite.Import
{
    internal sealed class FileTypeDetector : IPhotometryFileTypeDetector
    {
        public PhotometryFileType Detect(byte[] content)
        {
            var lines = PhotometryText.Lines(content);
            // IES LM-63: the "IESNA" format line, or (in the oldest files) a TILT= line after the keywords.
            if (lines[0].TrimStart().StartsWith("IESNA", StringComparison.OrdinalIgnoreCase)
                || lines.Take(200).Any(l => l.TrimStart().StartsWith("TILT=", StringComparison.OrdinalIgnoreCase)))
            {
                return PhotometryFileType.Ies;
            }

            // Eulumdat has no signature: lines 2 to 7 hold type, symmetry, plane and angle counts.
            return lines.Length >= 42
                   && IsWhole(lines[1], 0, 3) && IsWhole(lines[2], 0, 4) && IsWhole(lines[3], 0, 721)
                   && PhotometryText.TryNumber(lines[4], out _) && IsWhole(lines[5], 1, 1801)
                   && PhotometryText.TryNumber(lines[6], out _)
                ? PhotometryFileType.Ldt
                : PhotometryFileType.Unknown;
        }

        private static bool IsWhole(string line, int min, int max)
        {
            return int.TryParse(line.Trim(), out var value) && value >= min && value <= max;
        }
    }
}
