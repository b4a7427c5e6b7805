/*
 * Tests the two sources of updater settings. One is a positional command line parsed into a single
 * entry. The other is an XML file with an Update root whose entries apply to every UpdateData
 * child unless the child sets its own. Malformed or short input is expected to throw.
 */
using System;
using System.IO;
using System.Xml;
using Landeno.Catalogues.Updater.Data;
using Xunit;

namespace Program.Tests.CataloguesUpdater
{
    public class UpdateDataParserTests
    {
        [Fact]
        public void CommandLine_ReadsEachPosition()
        {
            // Position 0 is the updater itself. The later positions map in order to executable,
            // startup arguments, database, update location, the two URLs, and then the retries and
            // flags, with flags given as 1 or 0.
            var data = Assert.Single(CommandLineDataParser.Parse(new[]
            {
                "CatalogueUpdater.exe", "cat.exe", "-lang 7", "db.mdb", "updates", "http://127.0.0.1/i.bin", "http://127.0.0.1/x.bin",
                "", "3", "1", "0", "1", "err.log", "1", "x", "WebClientDownloader"
            }));

            Assert.Equal(("cat.exe", "-lang 7", "db.mdb", "updates"), (data.CatalogueExecutableFilename, data.CatalogueStartupArguments, data.CatalogueDatabaseLocation, data.CatalogueUpdateLocation));
            Assert.Equal(("http://127.0.0.1/i.bin", "http://127.0.0.1/x.bin"), (data.CatalogueUpdateInformationUrl, data.CatalogueDatabaseUpdateIndexUrl));
            Assert.Equal((3, true, false, true), (data.NumberOfDownloadRetries, data.SuppressUserRequestMessages, data.DeleteDownloadsAfterUpdate, data.DeleteBackupsAfterUpdate));
            // The delay position holds "x", which is not a number, and the expected delay is 4000,
            // so that is the value used when the entry cannot be read.
            Assert.Equal(("err.log", true, 4000, "WebClientDownloader"), (data.ErrorLogFileName, data.CloseUpdaterAutomatically, data.DelayTimeBeforeUpdaterIsClosed, data.DownloaderClassName));
        }

        [Fact]
        public void CommandLine_WithTooFewArguments_Throws()
        {
            // Six arguments are too few. The parser must throw ArgumentException with the exact
            // message "Missing arguments".
            var ex = Assert.Throws<ArgumentException>(() => CommandLineDataParser.Parse(new[] { "CatalogueUpdater.exe", "cat.exe", "", "db.mdb", "updates", "http://127.0.0.1/i.bin" }));
            Assert.Equal("Missing arguments", ex.Message);
        }

        [Fact]
        public void Xml_ReadsEachEntryAndFallsBackToTheUpdateLevel()
        {
            string file = Path.GetTempFileName();
            // A keeps its own 5 retries, and its blank DeleteBackupsAfterUpdate falls back to the
            // shared 1. B sets its own 0 and its own log name but takes the shared 2 retries.
            File.WriteAllText(file, @"<Update>
  <NumberOfDownloadRetries>2</NumberOfDownloadRetries><DelayTimeBeforeUpdaterIsClosed>0</DelayTimeBeforeUpdaterIsClosed>
  <ErrorLogFileName>all.log</ErrorLogFileName><DeleteBackupsAfterUpdate>1</DeleteBackupsAfterUpdate>
  <UpdateData><CatalogueUpdateLabel>A</CatalogueUpdateLabel><CatalogueDatabaseLocation>a.mdb</CatalogueDatabaseLocation>
    <DeleteBackupsAfterUpdate> </DeleteBackupsAfterUpdate><NumberOfDownloadRetries>5</NumberOfDownloadRetries></UpdateData>
  <UpdateData><CatalogueUpdateLabel>B</CatalogueUpdateLabel><CatalogueDatabaseLocation> b.mdb </CatalogueDatabaseLocation>
    <ErrorLogFileName>b.log</ErrorLogFileName><DeleteBackupsAfterUpdate>0</DeleteBackupsAfterUpdate></UpdateData>
</Update>");

            var data = XmlUpdateDataParser.Parse(file);

            Assert.Equal(2, data.Count);
            // The expected label gains a trailing space ("A" becomes "A "), while the location "
            // b.mdb " is trimmed to "b.mdb".
            Assert.Equal(("A ", "a.mdb", 5, true, "all.log"), (data[0].CatalogueUpdateLabel, data[0].CatalogueDatabaseLocation, data[0].NumberOfDownloadRetries, data[0].DeleteBackupsAfterUpdate, data[0].ErrorLogFileName));
            Assert.Equal(("B ", "b.mdb", 2, false, "b.log"), (data[1].CatalogueUpdateLabel, data[1].CatalogueDatabaseLocation, data[1].NumberOfDownloadRetries, data[1].DeleteBackupsAfterUpdate, data[1].ErrorLogFileName));
        }

        [Fact]
        public void Xml_Broken_Throws()
        {
            string file = Path.GetTempFileName();
            // The elements are never closed, so the document is malformed, and the parser must let
            // an XmlException or a subtype through.
            File.WriteAllText(file, "<Update><UpdateData>");

            Assert.ThrowsAny<XmlException>(() => XmlUpdateDataParser.Parse(file));
        }
    }
}
