/*
 * Wraps one WebClient that is reused for every download. Each download call first copies the proxy
 * and login settings from this object's properties onto that client, then starts an asynchronous
 * file or byte download. When the client finishes, its completion events are raised again as this
 * object's events, with this object as sender. Because there is only one client, one download runs
 * at a time: WebClient rejects a new asynchronous call while one is still running.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace Structure
{
    public class NetHelper
    {
        readonly private WebClient WC;

        /// <summary>
        /// The handlers are attached once here, so every later download reports through the same
        /// two events.
        /// </summary>
        public NetHelper()
        {
            WC = new WebClient();
            WC.DownloadFileCompleted += new AsyncCompletedEventHandler(WC_DownloadFileCompleted);
            WC.DownloadDataCompleted += new DownloadDataCompletedEventHandler(WC_DownloadDataCompleted);
        }

        private string m_UserName = string.Empty;
        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        private string m_Password = string.Empty;
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        private string m_ProxyAdress = string.Empty;
        public string ProxyAdress
        {
            get { return m_ProxyAdress; }
            set { m_ProxyAdress = value; }
        }

        private string m_ProxyUserName = string.Empty;
        public string ProxyUserName
        {
            get { return m_ProxyUserName; }
            set { m_ProxyUserName = value; }
        }

        /// <summary>
        /// Used only when ProxyAdress is non-empty, so the port alone has no effect.
        /// </summary>
        private int m_ProxyPort = 8080;
        public int ProxyPort
        {
            get { return m_ProxyPort; }
            set { m_ProxyPort = value; }
        }

        private string m_ProxyPassword = string.Empty;
        public string ProxyPassword
        {
            get { return m_ProxyPassword; }
            set { m_ProxyPassword = value; }
        }

        private string m_ProxyUserDomain = string.Empty;
        public string ProxyUserDomain
        {
            get { return m_ProxyUserDomain; }
            set { m_ProxyUserDomain = value; }
        }

        /// <summary>
        /// Gives direct access to the client's proxy. A download call replaces it whenever
        /// ProxyAdress is non-empty, so a proxy set here lasts only while ProxyAdress stays empty.
        /// </summary>
        public IWebProxy Proxy
        {
            get { return WC.Proxy; }
            set { WC.Proxy = value; }
        }

        #region EVENTS
        public event AsyncCompletedEventHandler DownloadFileCompleted;
        public event DownloadDataCompletedEventHandler DownloadDataCompleted;
        #endregion

        /// <summary>
        /// Downloads a File from the Server Asynchronously
        /// </summary>
        /// <param name="url">The URL of the file</param>
        /// <param name="fileName">The name the file should be saved as</param>
        public void DownloadAsync(string url, string fileName)
        {
            // With an empty address the client keeps whatever proxy it already has, whether set
            // through Proxy or by an earlier call.
            if (!string.IsNullOrEmpty(m_ProxyAdress))
            {
                var myProxy = new WebProxy(ProxyAdress, ProxyPort)
                                  {
                                      Credentials =
                                          new NetworkCredential(ProxyUserName, ProxyPassword, ProxyUserDomain)
                                  };

                WC.Proxy = myProxy;
            }

            // With an empty user name the credentials are not reset, so those from an earlier call
            // stay on the shared client.
            if (!string.IsNullOrEmpty(m_UserName))
            {
                WC.Credentials = new NetworkCredential(m_UserName, m_Password);
            }

            // Uri rejects null, relative or malformed strings with an exception before any
            // download starts.
            var uri = new Uri(url);
            WC.DownloadFileAsync(uri, fileName);
        }
        /// <summary>
        /// Downloads a Stream from the Server Asynchronously
        /// </summary>
        /// <param name="url">The URL of the file</param>
        public void DownloadStreamAsync(string url)
        {
            if (!string.IsNullOrEmpty(m_ProxyAdress))
            {
                var myProxy = new WebProxy(ProxyAdress, ProxyPort)
                                  {
                                      Credentials =
                                          new NetworkCredential(ProxyUserName, ProxyPassword, ProxyUserDomain)
                                  };

                WC.Proxy = myProxy;
            }

            if (!string.IsNullOrEmpty(m_UserName))
            {
                WC.Credentials = new NetworkCredential(m_UserName, m_Password);
            }

            // Same setup as DownloadAsync, but the bytes arrive in the DownloadDataCompleted
            // event's Result rather than in a file.
            var uri = new Uri(url);
            WC.DownloadDataAsync(uri);
        }

        private void WC_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            // The null check avoids raising an event that has no subscribers. Passing this as
            // sender hides the inner client from listeners.
            if (DownloadDataCompleted != null) this.DownloadDataCompleted(this, e);
        }

        private void WC_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (DownloadFileCompleted != null) this.DownloadFileCompleted(this, e);
        }

        /// <summary>
        /// The pending download then ends through the normal completion event, with its Cancelled
        /// flag set.
        /// </summary>
        public void CancelDownloadAsync()
        {
            WC.CancelAsync();
        }
    }
}
