using System;
using System.Linq;
using System.Security.Cryptography;

namespace Structure
{
    /// <summary>
    /// A file node: its name (table FileName) and its content (table FileContent), which is shared
    /// between file names of the same checksum.
    /// </summary>
    [Serializable]
    public class File : BasicObject
    {
        public File()
        {
        }

        /// <summary>
        /// A file with the content and the content's checksum.
        /// </summary>
        public File(byte[] binaryContent)
        {
            BinaryContent = binaryContent;
            using (var md5 = MD5.Create())
            {
                Checksum = string.Concat(md5.ComputeHash(binaryContent).Select(b => b.ToString("x2")));
            }
        }

        public int FileNameID { get; set; } = -1;

        public int FileContentID { get; set; } = -1;

        public string FileName { get; set; }

        public int FileCategory { get; set; }

        /// <summary>
        /// Checksum of the content; the key of the file content cache.
        /// </summary>
        public string Checksum { get; set; }

        public byte[] BinaryContent { get; set; }

        // Inside namespace Structure the name File means this class, so the code's calls of
        // File.Exists, Delete, Move and WriteAllBytes on paths go on to System.IO.File here.
        public static bool Exists(string path) => System.IO.File.Exists(path);

        public static void Delete(string path) => System.IO.File.Delete(path);

        public static void Move(string sourceFileName, string destFileName) => System.IO.File.Move(sourceFileName, destFileName);

        public static void WriteAllBytes(string path, byte[] bytes) => System.IO.File.WriteAllBytes(path, bytes);
    }
}
