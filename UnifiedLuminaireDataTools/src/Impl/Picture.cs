/*
 * Wraps raw picture bytes: BinaryDataContainer holds the array, and UldPicture pairs it with a
 * URL, gets its size from ImageSharp's header identification and writes the bytes to disk. Nothing
 * is decoded or converted, so the export is byte for byte what was stored.
 */
using System;
using System.IO;
using SixLabors.ImageSharp;
using UnifiedLuminaireDataTools.Abstract.Picture;

namespace UnifiedLuminaireDataTools.Impl.Picture
{
    public class BinaryDataContainer : IBinaryDataContainer
    {
        public BinaryDataContainer(byte[] data)
        {
            // Rejecting null here means Data is never null once the object is built.
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public byte[] Data { get; }
    }

    public class UldPicture : IUldPicture
    {
        public UldPicture()
        {
        }

        public UldPicture(byte[] data)
        {
            PictureData = new BinaryDataContainer(data);
        }

        public IBinaryDataContainer PictureData { get; set; }

        public string Url { get; set; } = string.Empty;

        /// <summary>
        /// The larger side in pixels, read from the picture's header; 0 when it can't be read.
        /// </summary>
        public int Size
        {
            get
            {
                if (PictureData == null) return 0;
                // This runs on every read of Size, so a caller using it in a loop should keep the
                // result.
                var info = Image.Identify(PictureData.Data);
                return info == null ? 0 : Math.Max(info.Width, info.Height);
            }
        }

        public void ExportPicture(string fileName)
        {
            // WriteAllBytes creates the file or overwrites an existing one.
            File.WriteAllBytes(fileName, PictureData.Data);
        }
    }
}
