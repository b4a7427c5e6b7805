/*
 * Tests StandardCatalogueDatabaseUpdateManager against a local HTTP server that serves an index of
 * "timestamp path" lines and the database files it names. Each test starts from a database file
 * holding "old" with a given timestamp. The tests check which updates are reported and what ends
 * up in the database and in its ".bak" copy. They also check how a missing download and a
 * cancelled closing request end the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landeno.Catalogues.Update;
using Xunit;
using static Program.Tests.CataloguesUpdater.UpdateManagerFixture;

namespace Program.Tests.CataloguesUpdater
{
    public class CatalogueDatabaseUpdateManagerTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder and
        /// database.
        /// </summary>
        private readonly string _folder = NewFolder();
        private readonly string _database;
        /// <summary>
        /// The index lists its entries out of timestamp order, with one in a subfolder under acme/.
        /// Catalogue-1.mdb is listed but not served, and every test uses a database timestamp of
        /// 20260101 or later.
        /// </summary>
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>
        {
            ["acme/CatalogueDatabaseUpdateIndex.bin"] = Text("20260101 Catalogue-1.mdb\n20260301 Catalogue-3.mdb\n20260201 data/Catalogue-2.mdb\n"),
            ["acme/Catalogue-3.mdb"] = Text("as of 20260301"),
            ["acme/data/Catalogue-2.mdb"] = Text("as of 20260201"),
        };

        public CatalogueDatabaseUpdateManagerTests()
        {
            _database = Path.Combine(_folder, "Catalogue.mdb");
            File.WriteAllText(_database, "old");
        }

        private StandardCatalogueDatabaseUpdateManager Manager(LocalHttpServer server, long databaseTimestamp)
        {
            string catalogue = Path.Combine(_folder, "Catalogue.exe");
            CompileProgram(catalogue);
            // MaxRetries = 2 means one attempt plus two retries per file, which the
            // failing-download test counts. DeleteDownloadeds is what lets the first test expect
            // an empty Updates folder.
            return new StandardCatalogueDatabaseUpdateManager(server.BaseUrl + "acme/CatalogueDatabaseUpdateIndex.bin",
                new CatalogueExecutableInformation(catalogue, ""), Path.Combine(_folder, "Updates"), _database, databaseTimestamp)
            {
                MaxRetries = 2,
                DeleteDownloadeds = true
            };
        }

        [Fact]
        public void NewerUpdateFiles_ReplaceTheDatabaseWithTheNewestAndKeepTheBackup()
        {
            using (var server = new LocalHttpServer(_files))
            {
                var manager = Manager(server, 20260101);
                IList<CatalogueDatabaseUpdateFileInformation> reported = null;
                manager.ReportRelevantUpdate += (s, e) => reported = e.Updates;

                Assert.Equal(FinishStatus.Completed, Assert.IsType<FinishEventArgs>(Run(manager)).Status);

                // With database timestamp 20260101, only strictly newer entries are reported. They
                // come in ascending order, even though the index lists 20260301 first.
                Assert.Equal(new long[] { 20260201, 20260301 }, reported.Select(u => u.Timestamp));
                Assert.Equal("as of 20260301", File.ReadAllText(_database));
                // The replaced database is kept as Catalogue.mdb.bak with its old content.
                Assert.Equal("old", File.ReadAllText(_database + ".bak"));
                Assert.Empty(Directory.GetFiles(Path.Combine(_folder, "Updates")));
            }
        }

        [Fact]
        public void NoNewerUpdateFile_CompletesAndLeavesTheDatabase()
        {
            using (var server = new LocalHttpServer(_files))
            {
                // The database timestamp equals the newest entry, so nothing is newer and the
                // report handler must never run.
                var manager = Manager(server, 20260301);
                manager.ReportRelevantUpdate += (s, e) => Assert.Fail("Nothing was due.");

                Assert.Equal(FinishStatus.Completed, Assert.IsType<FinishEventArgs>(Run(manager)).Status);
                Assert.Equal("old", File.ReadAllText(_database));
            }
        }

        [Fact]
        public void FailingDownload_IsRetriedThenAbortsAndLeavesTheDatabase()
        {
            _files.Remove("acme/Catalogue-3.mdb");
            using (var server = new LocalHttpServer(_files))
            {
                var manager = Manager(server, 20260101);

                Assert.IsType<AbortEventArgs>(Run(manager));
                // Three requests: the first try plus the two retries allowed by MaxRetries.
                Assert.Equal(3, server.Requests["acme/Catalogue-3.mdb"]);
                Assert.Equal("old", File.ReadAllText(_database));
            }
        }

        [Fact]
        public void NoToClosingRalneren_CancelsBeforeTheCatalogueOrTheDatabaseIsTouched()
        {
            using (var server = new LocalHttpServer(_files))
            {
                var manager = Manager(server, 20260101);
                // Cancelling from the closing-request handler must end the run as Cancelled before
                // CatalogueClosing is raised and before any backup is written.
                manager.RalnerenClosingRequest += (s, e) => manager.Cancel();
                manager.CatalogueClosing += (s, e) => Assert.Fail("The catalogue is closed only after the user agreed.");

                Assert.Equal(FinishStatus.Cancelled, Assert.IsType<FinishEventArgs>(Run(manager)).Status);
                Assert.Equal("old", File.ReadAllText(_database));
                Assert.False(File.Exists(_database + ".bak"));
            }
        }
    }
}
