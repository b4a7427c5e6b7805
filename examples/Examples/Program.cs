/*
 * Dispatches on the first argument to one library's example, passes the remaining arguments on and
 * returns its exit code, or prints a usage line and returns 1 for an unknown or missing name.
 */
using System;
using System.Linq;

namespace Examples
{
    /// <summary>
    /// Runs one library's example: <c>Examples.exe &lt;library&gt; &lt;args&gt;</c>.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var rest = args.Skip(1).ToArray();
            // FirstOrDefault gives null when there are no arguments, which falls to the default
            // branch.
            switch (args.FirstOrDefault())
            {
                case "photometry-export": return PhotometryExportExample.Run(rest);
                case "excel": return ExcelExample.Run(rest);
                case "structure": return StructureExample.Run(rest);
                case "filepath": return FilepathExample.Run(rest);
                case "updater": return UpdaterExample.Run(rest);
                case "uld": return UldExample.Run(rest);
                case "uld-extensions": return UldExtensionsExample.Run(rest);
                case "spectrum": return SpectrumExample.Run(rest);
                default:
                    Console.Error.WriteLine("usage: Examples.exe <library> <args> (the README lists the libraries)");
                    return 1;
            }
        }
    }
}
