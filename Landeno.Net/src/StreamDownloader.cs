/*
 * Streams a URL into a file on the calling thread, raising progress after each chunk is written,
 * and returns the outcome instead of throwing: any exception from the request, the response or the
 * file becomes the completion's Error.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace Landeno.Net
{
    /// <summary>
    /// The default downloader: each download has a request and connection of its own, so
    /// concurrent requests do not wait for each other.
    /// </summary>
    public class StreamDownloader : NetDownloader
    {
        public override DownloadCompletedEventArgs Download(string url, string fileName, object optional)
        {
            Exception error = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.KeepAlive = false;
                request.ConnectionGroupName = Guid.NewGuid().ToString();
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(fileName))
                {
                    byte[] buffer = new byte[81920];
                    long received = 0;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        received += read;
                        // ContentLength is -1 when the server sends no length, so the percentage
                        // stays 0; received counts all bytes written so far.
                        OnProgressChanged(received, response.ContentLength, optional);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            // Error is null on success; it is never marked cancelled, and optional is both the
            // user state and Optional.
            return new DownloadCompletedEventArgs(new AsyncCompletedEventArgs(error, false, optional), optional);
        }
    }
}
