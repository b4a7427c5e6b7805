// Stand-in for the native 3D toolbox's M3D model descriptor: keeps a model's bytes, name and attributes as they are.
using System;
using System.Collections.Generic;
using System.IO;

namespace M3DToolBox.Impl
{
    public class M3dDescr : IDisposable
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public IDictionary<string, string> Attributes { get; } = new Dictionary<string, string>();
        public byte[] Data { get; set; } = Array.Empty<byte>();

        public void LoadFile(byte[] data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public void SaveFile(string fileName)
        {
            File.WriteAllBytes(fileName, Data);
        }

        public void Dispose()
        {
        }
    }
}
