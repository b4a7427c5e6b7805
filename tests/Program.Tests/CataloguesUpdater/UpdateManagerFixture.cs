using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Text;
using System.Threading;
using Landeno.Catalogues.Update;
using Microsoft.CSharp;

namespace Program.Tests.CataloguesUpdater
{
    /// <summary>
    /// A folder with a catalogue program (version 0.0.0.0) that notes each start in
    /// "&lt;name&gt;.ran" beside it, and the way to run a manager to its end.
    /// </summary>
    internal static class UpdateManagerFixture
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "updater-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Compiles the noting program to <paramref name="fileName"/> and returns its bytes; after
        /// <paramref name="runMilliseconds"/> it notes its end in "&lt;name&gt;.done".
        /// </summary>
        public static byte[] CompileProgram(string fileName, int runMilliseconds = 0)
        {
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = fileName },
                "class P { static void Main() { string name = System.AppDomain.CurrentDomain.FriendlyName; System.IO.File.WriteAllText(name + \".ran\", \"\"); " +
                "System.Threading.Thread.Sleep(" + runMilliseconds + "); System.IO.File.WriteAllText(name + \".done\", \"\"); } }");
            if (results.Errors.HasErrors)
                throw new InvalidOperationException(results.Errors[0].ToString());
            return File.ReadAllBytes(fileName);
        }

        public static byte[] Text(string text) => Encoding.UTF8.GetBytes(text);

        /// <summary>Runs the manager and returns the args of Finished or Aborted.</summary>
        public static EventArgs Run(CatalogueUpdateManager manager)
        {
            EventArgs end = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                manager.Finished += (sender, e) => { end = e; done.Set(); };
                manager.Aborted += (sender, e) => { end = e; done.Set(); };
                manager.StartUpdate();
                if (!done.WaitOne(TimeSpan.FromSeconds(60)))
                    throw new TimeoutException("The update did not end.");
            }
            return end;
        }

        public static bool WaitForFile(string fileName)
        {
            for (int i = 0; i < 300 && !File.Exists(fileName); i++)
                Thread.Sleep(100);
            return File.Exists(fileName);
        }
    }
}
