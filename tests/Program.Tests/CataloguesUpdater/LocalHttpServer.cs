/*
 * Serves in-memory files over HTTP on the loopback interface for tests. The constructor picks a
 * free port and starts the listener on it. A background thread then looks up each request path in
 * the given dictionary and counts it in Requests. Dispose closes the listener, which makes
 * GetContext throw and ends that thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Program.Tests.CataloguesUpdater
{
    /// <summary>
    /// Serves files from memory on 127.0.0.1 at a free port; a path it does not hold gives 404.
    /// Counts the requests per path.
    /// </summary>
    internal sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public LocalHttpServer(IDictionary<string, byte[]> files)
        {
            // Binding to port 0 lets the system choose an unused port. The port is read back and
            // released so that HttpListener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = _listener.GetContext();
                        // Paths are keyed without the leading slash, so a request for /picture.png
                        // looks up "picture.png".
                        string path = context.Request.Url.AbsolutePath.TrimStart('/');
                        // AddOrUpdate starts a new path at 1 and adds 1 on each later request, so
                        // tests can read the counts while the thread runs.
                        Requests.AddOrUpdate(path, 1, (key, count) => count + 1);
                        if (files.TryGetValue(path, out byte[] content))
                            context.Response.OutputStream.Write(content, 0, content.Length);
                        else
                            context.Response.StatusCode = 404;
                        // Closing the response sends it. A path not in the dictionary goes out as
                        // 404 with an empty body.
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; }

        public ConcurrentDictionary<string, int> Requests { get; } = new ConcurrentDictionary<string, int>();

        public void Dispose() => _listener.Close();
    }
}
