/*
 * Tests the pieces around the updater. A downloader is created from its type name the way
 * UpdaterForm does it. UpdateDetector decides from a version and a database timestamp whether
 * either served file announces something newer. UpdaterForm.GetDatabaseTimestamp is called on a
 * file that is not a database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Landeno.Catalogues.Update;
using Landeno.Catalogues.UpdateDetection;
using Landeno.Catalogues.Updater;
using Landeno.Net;
using Xunit;
using static Program.Tests.CataloguesUpdater.UpdateManagerFixture;

namespace Program.Tests.CataloguesUpdater
{
    public class DownloadAndDetectionTests
    {
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>
        {
            ["acme/CatalogueUpdateInformation.bin"] = Text("2.0\nSetup.exe\n"),
            ["acme/CatalogueDatabaseUpdateIndex.bin"] = Text("20260101 Catalogue-1.mdb\n"),
        };

        [Fact]
        public void DownloaderClassName_NamesADownloaderOfLandenoNet()
        {
            // As UpdaterForm resolves the DownloaderClassName setting.
            Type type = Type.GetType("Landeno.Net." + "WebClientDownloader" + ", Landeno.Net");
            var downloader = (NetDownloader)Activator.CreateInstance(type);
            var progress = new List<NetDownloaderProgressEventArgs>();
            downloader.ProgressChanged += (s, e) => progress.Add(e);
            string file = Path.GetTempFileName();

            using (var server = new LocalHttpServer(_files))
            {
                // The third argument comes back as Optional in every progress event, and the last
                // event reports 100 percent.
                var completed = downloader.Download(server.BaseUrl + "acme/CatalogueUpdateInformation.bin", file, "tag");

                Assert.Null(completed.DownloadCompletedArgs.Error);
                Assert.Equal("2.0\nSetup.exe\n", File.ReadAllText(file));
                Assert.NotEqual(NetDownloaderType.Default, type);
                Assert.All(progress, p => Assert.Equal("tag", p.Optional));
                Assert.Equal(100, progress[progress.Count - 1].ProgressPercentage);
            }
        }

        [Theory]
        [InlineData("1.0.0+a1b2c3", 20260101, true)]
        [InlineData("2.0.0.0", 20260101, false)]
        [InlineData("2.0.0", 0, true)]
        public void Detector_ReportsANewerReleaseOrUpdateFile(string productVersion, long databaseTimestamp, bool expected)
        {
            using (var server = new LocalHttpServer(_files))
                Assert.Equal(expected, Detect(new UpdateDetector(server.BaseUrl + "acme/CatalogueUpdateInformation.bin",
                    server.BaseUrl + "acme/CatalogueDatabaseUpdateIndex.bin", productVersion, databaseTimestamp)));
        }

        [Fact]
        public void Detector_WhenTheFilesCannotBeHad_ReportsNull()
        {
            // With neither file served, the detector reports null rather than false, so a failed
            // check is told apart from "no update".
            using (var server = new LocalHttpServer(new Dictionary<string, byte[]>()))
                Assert.Null(Detect(new UpdateDetector(server.BaseUrl + "a.bin", server.BaseUrl + "b.bin", "1.0", 0)));
        }

        [Fact]
        public void DatabaseTimestamp_WithoutOleDb_IsZero()
        {
            string database = Path.GetTempFileName();

            // An empty temporary file, which is not a database, yields timestamp 0.
            Assert.Equal(0, UpdaterForm.GetDatabaseTimestamp(database));
        }

        private static bool? Detect(IUpdateDetector detector)
        {
            // Waits up to 30 seconds for the callback, which may arrive on another thread. The
            // initial false is returned only if the callback never ran, and in that case the
            // assertion has already failed.
            bool? result = false;
            using (var done = new ManualResetEvent(false))
            {
                detector.CheckForUpdates(available => { result = available; done.Set(); });
                Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
            }
            return result;
        }
    }
}
