/*
 * Checks lookups in LampTypeMapper and Currency, and a serialize-and-deserialize round trip of
 * KeyManagement through Helper. It also runs NetHelper.DownloadAsync against an HttpListener on
 * the loopback address that answers one request with three bytes.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Structure;
using Xunit;

namespace Program.Tests.Structure
{
    /// <summary>
    /// Lamp type mapping, currencies, key management files and downloads.
    /// </summary>
    public class SmallHelpersTests
    {
        [Fact]
        public void LampTypeMapper_MapsBothIdsAndNames()
        {
            // The two lookups use different numbers for LED, 48 and 15. The name lookup ignores
            // case, and an id without a mapping yields null.
            Assert.Equal("LED", LampTypeMapper.GetLampTypeByDcId(48));
            Assert.Equal("LED", LampTypeMapper.GetLampTypeByDxId(15));
            Assert.Equal(48, LampTypeMapper.GetDcIdByLampType("led"));
            Assert.Null(LampTypeMapper.GetLampTypeByDcId(1));
        }

        [Fact]
        public void Currency_ListsUsdFirstAndFindsCodesIgnoringCase()
        {
            // USD heads the list, lookup by code ignores case, and an unknown code throws
            // ArgumentException instead of returning null.
            Assert.Equal("USD", Currency.GetCurrencyList()[0].ThreeLetterIso);
            Assert.Equal("EUR", Currency.FromThreeLetterIso("eur").ThreeLetterIso);
            Assert.Throws<ArgumentException>(() => Currency.FromThreeLetterIso("XXY"));
        }

        [Fact]
        public void KeyManagement_IsWrittenAndReadBack()
        {
            var keys = new KeyManagement { SelectedKey = "main" };
            keys.Keys["main"] = "ABC-123";
            var file = Path.GetTempFileName();
            try
            {
                Helper.Serialize(keys, file);
                // Deserialize returns an object, so the cast restores the type that was written.
                var read = (KeyManagement)Helper.Deserialize(file);

                Assert.Equal("main", read.SelectedKey);
                Assert.Equal("ABC-123", read.Keys["main"]);
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void NetHelper_DownloadsFromALocalServer()
        {
            // Random.Next excludes its upper bound, so the port lies between 20000 and 39999. If
            // that port is already taken, Start throws and the test fails.
            var port = new Random().Next(20000, 40000);
            var prefix = $"http://127.0.0.1:{port}/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // The callback answers a single request with three bytes and a matching
                // Content-Length, then closes the response.
                listener.BeginGetContext(result =>
                {
                    var context = listener.EndGetContext(result);
                    var body = new byte[] { 1, 2, 3 };
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }, null);

                var target = Path.GetTempFileName();
                var done = new ManualResetEventSlim();
                Exception error = null;
                var helper = new NetHelper();
                // The handler is attached before the download starts; e.Error carries any failure
                // back to the test thread.
                helper.DownloadFileCompleted += (sender, e) => { error = e.Error; done.Set(); };

                helper.DownloadAsync(prefix + "catalogue.zip", target);

                // Wait returns false after 20 seconds, so a hung download fails the test instead
                // of blocking it.
                Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
                Assert.Null(error);
                Assert.Equal(new byte[] { 1, 2, 3 }, System.IO.File.ReadAllBytes(target));
                System.IO.File.Delete(target);
            }
        }
    }
}
