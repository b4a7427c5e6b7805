using System.Diagnostics;
using System.IO;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// The catalogue program: its file, startup arguments and version.
    /// </summary>
    public class CatalogueExecutableInformation
    {
        /// <summary>
        /// Throws <see cref="FileNotFoundException"/> when the file does not exist.
        /// </summary>
        public CatalogueExecutableInformation(string executableFileName, string startupArguments)
        {
            ExecutableFileName = Path.GetFullPath(executableFileName);
            StartupArguments = startupArguments;
            Version = FileVersionInfo.GetVersionInfo(ExecutableFileName).ProductVersion;
        }

        public string ExecutableFileName { get; }

        public string StartupArguments { get; }

        public string Version { get; }
    }
}
