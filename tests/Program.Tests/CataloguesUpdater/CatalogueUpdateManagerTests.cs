/*
 * Tests StandardCatalogueUpdateManager, which reads an information file whose first line is a
 * release version and whose second line is a setup file name. The file is served from a local HTTP
 * server beside the setup. For a newer release, the manager must raise DownloadRequest and then
 * CatalogueUpdateRequest, run the downloaded setup from the Updates folder and start the catalogue
 * again. A release no newer than the catalogue completes without a download. A missing setup is
 * retried and then aborts, and cancelling at the download request ends as Cancelled.
 */
using System.Collections.Generic;
using System.IO;
using Landeno.Catalogues.Update;
using Xunit;
using static Program.Tests.CataloguesUpdater.UpdateManagerFixture;

namespace Program.Tests.CataloguesUpdater
{
    public class CatalogueUpdateManagerTests
    {
        private readonly string _folder = NewFolder();
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();

        private StandardCatalogueUpdateManager Manager(LocalHttpServer server)
        {
            string catalogue = Path.Combine(_folder, "Catalogue.exe");
            CompileProgram(catalogue);
            return new StandardCatalogueUpdateManager(server.BaseUrl + "acme/CatalogueUpdateInformation.bin",
                new CatalogueExecutableInformation(catalogue, ""), Path.Combine(_folder, "Updates"));
        }

        [Fact]
        public void NewerRelease_DownloadsAndRunsTheSetupAndStartsTheCatalogue()
        {
            _files["acme/CatalogueUpdateInformation.bin"] = Text("1.1\nSetup.exe\n");
            // The compiled setup's bytes are served and the local copy is deleted, so a setup that
            // runs can only be the downloaded one.
            _files["acme/Setup.exe"] = CompileProgram(Path.Combine(_folder, "Setup.exe"));
            File.Delete(Path.Combine(_folder, "Setup.exe"));
            using (var server = new LocalHttpServer(_files))
            {
                var manager = Manager(server);
                var requests = new List<object>();
                manager.DownloadRequest += (s, e) => requests.Add(e.Optional);
                manager.CatalogueUpdateRequest += (s, e) => requests.Add(e.Optional);

                var end = Assert.IsType<FinishEventArgs>(Run(manager));

                Assert.Equal(FinishStatus.Completed, end.Status);
                var release = Assert.IsType<CatalogueUpdateReleaseInformation>(requests[0]);
                // Both events carry the same release object, with the download request first.
                Assert.Equal(new[] { release, release }, requests);
                // The setup name from the information file is resolved beside the information
                // file, under acme/.
                Assert.Equal(server.BaseUrl + "acme/Setup.exe", release.DownloadUrl);
                Assert.True(File.Exists(Path.Combine(_folder, "Updates", "Setup.exe.ran")));
                // The restarted catalogue is awaited with WaitForFile instead of being checked at
                // once, while the setup's marker file is checked directly.
                Assert.True(WaitForFile(Path.Combine(_folder, "Catalogue.exe.ran")));
            }
        }

        [Fact]
        public void CurrentRelease_CompletesWithoutDownload()
        {
            _files["acme/CatalogueUpdateInformation.bin"] = Text("0.0.0.0\nSetup.exe\n");
            using (var server = new LocalHttpServer(_files))
            {
                var manager = Manager(server);
                manager.DownloadRequest += (s, e) => Assert.Fail("No download was due.");

                Assert.Equal(FinishStatus.Completed, Assert.IsType<FinishEventArgs>(Run(manager)).Status);
                Assert.False(server.Requests.ContainsKey("acme/Setup.exe"));
            }
        }

        [Fact]
        public void FailingDownload_IsRetriedThenAborts()
        {
            _files["acme/CatalogueUpdateInformation.bin"] = Text("1.1\nSetup.exe\n");
            using (var server = new LocalHttpServer(_files))
            {
                var manager = Manager(server);
                var errors = new List<Landeno.Catalogues.Update.ErrorEventArgs>();
                manager.Error += (s, e) => errors.Add(e);

                Assert.IsType<AbortEventArgs>(Run(manager));
                // MaxRetries keeps its default here. Four requests means the first try plus three
                // retries, after which Error is raised exactly once and carries an IOException.
                Assert.Equal(4, server.Requests["acme/Setup.exe"]);
                Assert.IsType<IOException>(Assert.Single(errors).Optional);
            }
        }

        [Fact]
        public void NoToTheDownload_Cancels()
        {
            _files["acme/CatalogueUpdateInformation.bin"] = Text("1.1\nSetup.exe\n");
            using (var server = new LocalHttpServer(_files))
            {
                var manager = Manager(server);
                manager.DownloadRequest += (s, e) => manager.Cancel();

                Assert.Equal(FinishStatus.Cancelled, Assert.IsType<FinishEventArgs>(Run(manager)).Status);
                Assert.False(server.Requests.ContainsKey("acme/Setup.exe"));
            }
        }
    }
}
