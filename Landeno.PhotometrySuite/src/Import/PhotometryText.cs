/*
 * Splits photometry file bytes into text lines and reads numbers from them. Lines decodes the
 * bytes strictly as UTF-8 and falls back to code page 28591 when they are not valid UTF-8. Number
 * and Integer build on TryNumber and turn a failed parse into InvalidDataException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Landeno.PhotometrySuite.Import
{
    /// <summary>
    /// Text and numbers of photometry files: UTF-8 when the bytes are valid UTF-8, else Latin-1.
    /// </summary>
    internal static class PhotometryText
    {
        public static string[] Lines(byte[] content)
        {
            string text;
            try
            {
                // The second flag makes invalid bytes throw DecoderFallbackException instead of
                // being replaced, and that exception is what selects the fallback below.
                text = new UTF8Encoding(false, true).GetString(content);
            }
            catch (DecoderFallbackException)
            {
                text = Encoding.GetEncoding(28591).GetString(content);
            }

            // Drops a leading BOM and turns CRLF and lone CR into LF, so "a\r\nb\rc" gives three
            // lines; content ending in a newline gives a final empty line.
            return text.TrimStart('\uFEFF').Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        }

        public static bool TryNumber(string text, out double value)
        {
            // A decimal comma is read as a point, so "1,5" parses as 1.5 under the invariant
            // culture.
            return double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public static double Number(string text)
        {
            if (!TryNumber(text, out var value))
            {
                throw new InvalidDataException($"'{text.Trim()}' is not a number");
            }

            return value;
        }

        public static int Integer(string text)
        {
            var value = Number(text);
            // The 1e-9 tolerance accepts "3.0" and "2.9999999999" (returned as 3), while "2.5"
            // throws.
            if (Math.Abs(value - Math.Round(value)) > 1e-9)
            {
                throw new InvalidDataException($"'{text.Trim()}' is not a whole number");
            }

            return (int) Math.Round(value);
        }
    }
}
