using System.IO;
using System.Reflection;

namespace Structure
{
    /// <summary>
    /// The resources embedded in the assembly: the template database and the spectra used where
    /// none is assigned.
    /// </summary>
    internal static class FileResource
    {
        /// <summary>
        /// The template database (DBStructures.mdb) as bytes.
        /// </summary>
        internal static byte[] TemplateDatabase
        {
            get
            {
                using (var stream = GetStream("DBStructures.mdb"))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }

        /// <summary>
        /// The illuminant spectrum used where none is assigned, one "wavelength value" line per 5 nm.
        /// </summary>
        internal static string NotAssignedIlluminantSpectrum => ReadText("NotAssignedIlluminantSpectrum.txt");

        /// <summary>
        /// The filter spectrum used where none is assigned, in the same form.
        /// </summary>
        internal static string NotAssignedFilterSpectrum => ReadText("NotAssignedFilterSpectrum.txt");

        private static string ReadText(string name)
        {
            using (var reader = new StreamReader(GetStream(name)))
            {
                return reader.ReadToEnd();
            }
        }

        private static Stream GetStream(string name)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("Structure.Resources." + name);
        }
    }
}
