/*
 * Runs the process and folder-permission helpers against real processes and temporary folders made
 * with UpdateManagerFixture.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Landeno.Catalogues.Update;
using Landeno.WindowsProcessing;
using Xunit;
using static Program.Tests.CataloguesUpdater.UpdateManagerFixture;

namespace Program.Tests.CataloguesUpdater
{
    public class ProcessingTests
    {
        [Fact]
        public void CloseProcesses_EndsARunningProgramFoundByItsName_AndNoOtherProcessOfThatArgument()
        {
            // The random suffix gives the program a name no other process has, so closing by that
            // name can only reach it.
            string program = Path.Combine(NewFolder(), "Catalogue" + Path.GetRandomFileName().Replace(".", "") + ".exe");
            CompileProgram(program, 3000);
            string script = Path.ChangeExtension(program, ".sh");
            File.WriteAllText(script, "sleep 10");

            // The shell's argument is a script whose path carries the program's name. The shell
            // must survive, showing that processes are matched by name, not by argument.
            using (Process shell = Process.Start("sh", script))
            {
                Processing.StartProcess(program, ProcessWindowStyle.Normal, "", false);
                Assert.True(WaitForFile(program + ".ran"));
                Processing.CloseProcesses(Path.GetFileNameWithoutExtension(program));
                // The program would write ".done" after 3000 ms. Waiting 4000 ms leaves it time to
                // do so had it not been ended.
                Thread.Sleep(4000);

                Assert.False(File.Exists(program + ".done"));
                Assert.False(shell.HasExited);
                shell.Kill();
            }
        }

        [Fact]
        public void SetFolderPermission_WhereRightsCannotBeSet_LeavesTheFolder()
        {
            string folder = NewFolder();

            PermissionTools.SetFolderPermissionIfRequired(folder);

            Assert.True(Directory.Exists(folder));
        }
    }
}
