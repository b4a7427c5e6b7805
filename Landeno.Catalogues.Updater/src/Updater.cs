/*
 * Checks for catalogue updates once on construction and then every minute through a dispatcher
 * timer. When a check reports an update, it stops the timer and raises UpdateAvailable.
 * StartUpdater launches the external CatalogueUpdater.exe with a quoted command line giving the
 * language, database, update folder, URLs and options. CloseUpdater aborts a running check through
 * the detector when one is set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Landeno.Catalogues.UpdateDetection;
using Landeno.WindowsProcessing;

namespace Landeno.Catalogues.Updater
{
    partial class Updater
    {
        private string _productversion;
        private System.Windows.Threading.DispatcherTimer _timer;
        private IUpdateDetector _updateDetector;
        private readonly string _manufName;
        private readonly string _databasePath;
        private readonly int _langId;

        #region constructor

        public Updater(string manufName, string databasePath, int langId)
        {
            _manufName = manufName;
            _databasePath = databasePath;
            _langId = langId;

            var fileInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            _productversion = fileInfo.ProductVersion;
            
            InitializeUpdateTimer();
            // An immediate check runs here because the timer's first tick only comes after a full
            // interval.
            CheckForUpdates(this, EventArgs.Empty);
        }

        #endregion

        #region Methods

        public void StartUpdater()
        {
            var commandLine = new System.Text.StringBuilder();
            commandLine.AppendFormat("\"{0}\" ", Application.ExecutablePath);
            // Both placeholders take the language id, giving one quoted argument such as "7 7".
            commandLine.AppendFormat("\"{0} {1}\" ", _langId, _langId);
            commandLine.AppendFormat("\"{0}\" ", EscapeArgument(_databasePath));
            commandLine.AppendFormat("\"{0}\" ", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), string.Format("RalneRen PlugIns\\{0}\\Updates", _manufName)));
            commandLine.AppendFormat("\"{0}\" ", CatalogueUpdateInformationUrl);
            commandLine.AppendFormat("\"{0}\" ", CatalogueDatabaseUpdateIndexUrl);
            commandLine.Append("\"\" "); // standard proxy server
            commandLine.Append("\"3\" "); // retries
            commandLine.Append("\"0\" "); // run internally No
            commandLine.Append("\"1\" "); // run silent Mode Yes
            commandLine.Append("\"1\" "); // create backup Yes
            commandLine.AppendFormat("\"{0}\" ", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), string.Format("RalneRen PlugIns\\{0}\\Logs\\UpdateErrors.log", _manufName)));
            commandLine.Append("\"1\" "); // Create ImageThumbNails
            commandLine.Append("\"4000\"");   // ImageThumbNailSize

            Processing.StartProcess(Path.Combine(Application.StartupPath, "Updater\\CatalogueUpdater.exe"), ProcessWindowStyle.Normal, commandLine.ToString(), false);
        }

        /// <summary>
        /// Prepares a value for wrapping in double quotes under the usual Windows argument-parsing
        /// rules. Backslashes before a quote are doubled and the quote is escaped, so a\"b becomes
        /// a\\\"b. Trailing backslashes are doubled so they cannot escape the closing quote, so
        /// C:\Data\ becomes C:\Data\\.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var escaped = Regex.Replace(value, "(\\\\*)\"", "$1$1\\\"");
            return Regex.Replace(escaped, "(\\\\+)$", "$1$1");
        }

        void InitializeUpdateTimer()
        {
            _timer = new System.Windows.Threading.DispatcherTimer();
            _timer.Tick += CheckForUpdates;
            // 60000 milliseconds is one minute; a DispatcherTimer raises Tick on the dispatcher
            // thread it was created on.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 60000);
            _timer.Start();
        }

        void OnUpdateAvailable(bool? updateAvailable)
        {
            // Null and false both leave the timer running, so polling continues.
            if (!updateAvailable.HasValue || !updateAvailable.Value)
                return; // nothing to do

            // Stopping first means later ticks cannot raise the event again unless the timer is
            // restarted.
            _timer.Stop();
            InvokeUpdateAvailable();
        }
         
        public event Action UpdateAvailable;
       
        void InvokeUpdateAvailable()
        {
            // Copying the delegate to a local avoids a race where the last subscriber detaches
            // between the null check and the call.
            var handler = UpdateAvailable;
            if (handler != null)
                handler();
        }

        public void CloseUpdater()
        {
            if (_updateDetector != null)
                _updateDetector.AbortUpdateCheck();
        }


        #endregion

              
    }
}
