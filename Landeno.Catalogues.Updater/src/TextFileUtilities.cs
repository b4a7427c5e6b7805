/*
 * Appends lines to text files after preparing folder permissions and the target folder. It also
 * formats byte counts as short readable sizes by repeated division by 1024.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Landeno.Catalogues.Update;

namespace Landeno.Catalogues.Updater
{
    static class TextFileUtilities
    {
        internal static void WriteToTextFile(string fileName, string text)
        {
            WriteToTextFile(fileName, text, true, Encoding.GetEncoding(1252));
        }

        internal static void WriteToTextFile(string fileName, string text, bool append, Encoding encoding)
        {
            // Permissions are set on the parent of the file's folder, before that folder may be
            // created beneath it.
            PermissionTools.SetFolderPermissionIfRequired(Path.GetDirectoryName(Path.GetDirectoryName(fileName)));

            if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));

            using (var sw = new StreamWriter(fileName, append, encoding))
            {
                try
                {
                    sw.WriteLine(text);
                }
                finally
                {
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Each value is the divisor applied when moving to that suffix; the first divides by one,
        /// so the loop's first pass keeps the size in bytes.
        /// </summary>
        private static readonly List<KeyValuePair<string, int>> _sizes = new List<KeyValuePair<string, int>>
        {
            new KeyValuePair<string, int>("B", 1),
            new KeyValuePair<string, int>("KB", 1024),
            new KeyValuePair<string, int>("MB", 1024),
            new KeyValuePair<string, int>("GB", 1024),
            new KeyValuePair<string, int>("TB", 1024)
        };

        public static string ConvertFileSize(double size)
        {
            var suffix = "B"; // Initialize with lowest value
            // Example: 2048 is at least 1000, is divided by 1 (B), then by 1024 to 2 (KB), then
            // stops, giving "2.0 KB"; 1000 likewise becomes 1000/1024 and prints as "1.0 KB".
            for (var i = 0; ; i++)
            {
                if (size < 1000.0)
                    break;

                size = size / _sizes[i].Value;
                suffix = _sizes[i].Key;
            }

            return string.Format(CultureInfo.CurrentCulture, "{0:0.0} {1}", size, suffix);
        }

        public static string ConvertFileSize(long size)
        {
            return ConvertFileSize((double)size);
        }
    }
}
