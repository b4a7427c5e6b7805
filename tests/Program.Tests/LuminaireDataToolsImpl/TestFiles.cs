using System;
using System.IO;

namespace Program.Tests.LuminaireDataToolsImpl
{
    /// <summary>
    /// The LDT and IES files in Data/.
    /// </summary>
    internal static class TestFiles
    {
        public static string Path(string name) =>
            System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LuminaireDataToolsImpl", "Data", name);

        public static byte[] Bytes(string name) => File.ReadAllBytes(Path(name));

        /// <summary>sample.ldt with one line replaced (0-based index).</summary>
        public static byte[] LdtWithLine(int index, string line)
        {
            var lines = File.ReadAllLines(Path("sample.ldt"));
            lines[index] = line;
            return System.Text.Encoding.UTF8.GetBytes(string.Join("\r\n", lines));
        }
    }
}
