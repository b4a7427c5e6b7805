/*
 * Updates a catalogue application and then the database of each configured entry, reporting every
 * step in a status label, a progress bar and a read-only report box. The constructor reads the
 * entries from a settings file beside the executable, from a file named after -xml, or from the
 * raw command line. For each entry it builds one catalogue manager and one database manager,
 * stored at the same position in parallel lists. Every manager event is passed to its handler
 * through Invoke. Loading the form starts the catalogue manager at index 0; when that completes,
 * the database managers run in order, and _currentUpdaterIndex tells each handler which entry it
 * serves. AutoClose ends the run, at once or after a timer delay, when any entry asks for it or
 * the close is forced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using SysDb = System.Data;
using Landeno.Catalogues.Update;
using Landeno.Catalogues.Updater.Data;
using Landeno.Catalogues.Updater.Properties;
using Landeno.Data.OleDatabases;
using Landeno.Net;

namespace Landeno.Catalogues.Updater
{
    public partial class UpdaterForm : Form
    {
        /// <summary>
        /// _autoCloseDelay is the largest close delay over all entries, used as the timer interval
        /// in milliseconds; _currentUpdaterIndex is the entry every event handler reads its
        /// settings and managers from.
        /// </summary>
        private int _autoCloseDelay, _currentUpdaterIndex;
        /// <summary>
        /// True when at least one entry asks for the window to close itself after the run; forced
        /// closes ignore it.
        /// </summary>
        private bool _autoCloseAfterUpdate;
        /// <summary>
        /// One parsed settings entry per catalogue/database pair; its index matches the positions
        /// in the three lists below.
        /// </summary>
        private IList<UpdateData> _updateData;
        /// <summary>
        /// Directory of each entry's database file, kept so permissions can be set on it again
        /// right before a database download.
        /// </summary>
        private IList<String> _databasePaths;
        /// <summary>
        /// Catalogue managers by entry index; only the one at index 0 is started, from the Load
        /// handler.
        /// </summary>
        private IList<StandardCatalogueUpdateManager> _catalogueUpdateManagers;
        /// <summary>
        /// Database managers by entry index; they run one after the other, each one's Finished or
        /// Aborted event starting the next.
        /// </summary>
        private IList<StandardCatalogueDatabaseUpdateManager> _databaseUpdateManagers;

        /// <summary>
        /// Parses the settings and wires all managers but starts nothing; the first manager is
        /// started only when the form loads, after the window handle that Invoke needs exists.
        /// </summary>
        public UpdaterForm()
        {
            // Must run first: AddStatusMessage and AutoClose in the error paths below use the
            // controls and the timer it creates.
            InitializeComponent();

            // parse commandline arguments
            try
            {
                // first, check for an external settings file
                string settingsFile = Path.Combine(Application.StartupPath, "UpdateSettings.xml");
                // A settings file next to the executable takes priority, and any command-line
                // arguments are then ignored entirely.
                if (File.Exists(settingsFile))
                    _updateData = XmlUpdateDataParser.Parse(settingsFile);
                else
                {
                    // As returned by Environment.GetCommandLineArgs, args[0] is the program path;
                    // it is passed on to the parser with the rest.
                    string[] args = Environment.GetCommandLineArgs();
                    bool xmlParsingUsed = false;
                    for (int i = 0; i < args.Length; i++)
                    {
                        // The argument after -xml is taken as the settings file path; a trailing
                        // -xml with nothing after it throws and ends in the catch below.
                        if (args[i] == "-xml")
                        {
                            settingsFile = args[i + 1];
                            _updateData = XmlUpdateDataParser.Parse(settingsFile);
                            xmlParsingUsed = true;
                            break;
                        }
                    }

                    // Without -xml, the whole argument array is handed to the command-line parser.
                    if (!xmlParsingUsed)
                    {
                        _updateData = CommandLineDataParser.Parse(args);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parsing failure forces a close regardless of the auto-close setting, and the
                // return skips building the managers.
                AddStatusMessage(Resources.StatusInvalidArgument);
                WriteErrorLog(ex.Message);
                AutoClose(true);
                return;
            }

            // Filled in the loop below, where each entry adds its element at the position of its
            // own index.
            _catalogueUpdateManagers = new List<StandardCatalogueUpdateManager>();
            _databaseUpdateManagers = new List<StandardCatalogueDatabaseUpdateManager>();
            _databasePaths = new List<String>();
            _currentUpdaterIndex = 0;
            for (int i = 0; i < _updateData.Count; i++)
            {

                UpdateData upData = _updateData[i];

                // create new catalogue update manager
                CatalogueExecutableInformation catExecInfo;
                // A catalogue executable that can't be described stops the loop and forces a
                // close; entries already processed stay in the lists.
                try
                {
                    catExecInfo = new CatalogueExecutableInformation(
                        upData.CatalogueExecutableFilename,
                        upData.CatalogueStartupArguments);
                }
                catch (Exception ex)
                {
                    WriteErrorLog("Unable to detect catalogue executable: " + ex.Message);
                    AutoClose(true);
                    break;
                }
                // The downloader type assigned below comes from DownloaderClassName, resolved as a
                // type in the Landeno.Net assembly, or is the default type when that name is
                // empty.
                StandardCatalogueUpdateManager catalogueUpdateManager = new StandardCatalogueUpdateManager(
                    upData.CatalogueUpdateInformationUrl,
                    catExecInfo,
                    upData.CatalogueUpdateLocation);

				// Switch to Default.NetDownloaderType if we have a problem with concurrent requests
                catalogueUpdateManager.DownloaderType = !String.IsNullOrEmpty(upData.DownloaderClassName) ?
                    Type.GetType("Landeno.Net." + upData.DownloaderClassName + ", Landeno.Net") :
                    NetDownloaderType.Default;

                // catalogue update events
                catalogueUpdateManager.Starting += new EventHandler((sender, args) =>
                {
                    // Invoke runs the handler on the thread that owns the form and blocks until it
                    // returns, so controls are touched from that thread only, and a Cancel issued
                    // from a dialog happens before the manager's event call returns.
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_Starting(sender, args);
                    }));
                });
                catalogueUpdateManager.Finished += new EventHandler<FinishEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_Finished(sender, args);
                    }));
                });
                catalogueUpdateManager.Aborted += new EventHandler<AbortEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_Aborted(sender, args);
                    }));
                });
                catalogueUpdateManager.Error += new EventHandler<Update.ErrorEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_Error(sender, args);
                    }));
                });
                catalogueUpdateManager.DownloadRequest += new EventHandler<RequestEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_DownloadRequest(sender, args);
                    }));
                });
                catalogueUpdateManager.DownloadProgressChanged += new EventHandler<NetDownloaderProgressEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_DownloadProgressChanged(sender, args);
                    }));
                });
                catalogueUpdateManager.DownloadFinished += new EventHandler<DownloadCompletedEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_DownloadFinished(sender, args);
                    }));
                });
                catalogueUpdateManager.CatalogueUpdateRequest += new EventHandler<RequestEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_CatalogueUpdateRequest(sender, args);
                    }));
                });
                catalogueUpdateManager.CatalogueClosing += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_CatalogueClosing(sender, args);
                    }));
                });
                catalogueUpdateManager.CatalogueClosed += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_CatalogueClosed(sender, args);
                    }));
                });
                catalogueUpdateManager.CatalogueSetupStarting += new EventHandler<SetupEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_CatalogueSetupStarting(sender, args);
                    }));
                });
                catalogueUpdateManager.CatalogueSetupProgress += new EventHandler<SetupEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_CatalogueSetupProgress(sender, args);
                    }));
                });
                catalogueUpdateManager.CatalogueSetupFinished += new EventHandler<SetupEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_CatalogueSetupFinished(sender, args);
                    }));
                });
                catalogueUpdateManager.CatalogueStarting += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_CatalogueStarting(sender, args);
                    }));
                });
                catalogueUpdateManager.CatalogueStarted += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueUpdateManager_CatalogueStarted(sender, args);
                    }));
                });
                // Added before the timestamp check below, so this entry's catalogue manager is
                // already in the list if that check breaks the loop.
                _catalogueUpdateManagers.Add(catalogueUpdateManager);

                // create new database update manager
                long databaseTimestamp;
                // GetDatabaseTimestamp turns its own query failures into 0, so this catch only
                // sees exceptions that escape it.
                try
                {
                    databaseTimestamp = GetDatabaseTimestamp(upData.CatalogueDatabaseLocation);
                }
                catch
                {
                    WriteErrorLog("Unable to detect database time-stamp.");
                    AutoClose(true);
                    break;
                }

                // The directory of the database file becomes the permission target both now and
                // before a database download.
                FileInfo fi = new FileInfo(upData.CatalogueDatabaseLocation);
                _databasePaths.Add(fi.DirectoryName);

                // Shares the executable information and update location with the catalogue manager
                // of the same entry and receives the timestamp read just above.
                StandardCatalogueDatabaseUpdateManager databaseUpdateManager = new StandardCatalogueDatabaseUpdateManager(
                    upData.CatalogueDatabaseUpdateIndexUrl,
                    catExecInfo,
                    upData.CatalogueUpdateLocation,
                    upData.CatalogueDatabaseLocation,
                    databaseTimestamp);

				// Switch to Default.NetDownloaderType if we have a problem with concurrent requests
                databaseUpdateManager.DownloaderType = !String.IsNullOrEmpty(upData.DownloaderClassName) ?
                    Type.GetType("Landeno.Net." + upData.DownloaderClassName + ", Landeno.Net") :
                    NetDownloaderType.Default;
                // Retry count and cleanup flags are copied from the entry unchanged.
                databaseUpdateManager.MaxRetries = upData.NumberOfDownloadRetries;
                databaseUpdateManager.DeleteBackups = upData.DeleteBackupsAfterUpdate;
                databaseUpdateManager.DeleteDownloadeds = upData.DeleteDownloadsAfterUpdate;
                // Only the last entry asks for a catalogue restart: with three entries, i = 2
                // gives 3 == 3, while i = 0 and i = 1 do not.
                databaseUpdateManager.IsCatalogueRestartRequired = (_updateData.Count == (i + 1));

                // catalogue data update events
                databaseUpdateManager.Starting += new EventHandler((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_Starting(sender, args);
                    }));
                });
                databaseUpdateManager.Finished += new EventHandler<FinishEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_Finished(sender, args);
                    }));
                });
                databaseUpdateManager.Aborted += new EventHandler<AbortEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_Aborted(sender, args);
                    }));
                });
                databaseUpdateManager.Error += new EventHandler<Update.ErrorEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_Error(sender, args);
                    }));
                });
                databaseUpdateManager.DownloadIndexInfoFileProgressChanged += new EventHandler<NetDownloaderProgressEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_DownloadIndexInfoFileProgressChanged(sender, args);
                    }));
                });
                databaseUpdateManager.DownloadIndexInfoFileFinished += new EventHandler<DownloadUpdateIndexFileCompletedEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_DownloadIndexInfoFileFinished(sender, args);
                    }));
                });
                databaseUpdateManager.ReportRelevantUpdate += new EventHandler<ReportRelevantUpdateEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_ReportRelevantUpdate(sender, args);
                    }));
                });
                databaseUpdateManager.DownloadRelevantUpdateRequest += new EventHandler<RequestEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_DownloadRelevantUpdateRequest(sender, args);
                    }));
                });
                databaseUpdateManager.DownloadRelevantUpdateStarting += new EventHandler((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_DownloadRelevantUpdateStarting(sender, args);
                    }));
                });
                databaseUpdateManager.DownloadRelevantUpdateFileProgressChanged += new EventHandler<NetDownloaderProgressEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_DownloadRelevantUpdateFileProgressChanged(sender, args);
                    }));
                });
                databaseUpdateManager.DownloadRelevantUpdateFileFinished += new EventHandler<DownloadUpdateFileCompletedEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_DownloadRelevantUpdateFileFinished(sender, args);
                    }));
                });
                databaseUpdateManager.CatalogueDatabaseUpdateRequest += new EventHandler<RequestEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_CatalogueDatabaseUpdateRequest(sender, args);
                    }));
                });
                databaseUpdateManager.CatalogueClosing += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_CatalogueClosing(sender, args);
                    }));
                });
                databaseUpdateManager.RalnerenClosingRequest += new EventHandler<RequestEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDatabaseUpdateManager_RalnerenClosingRequest(sender, args);
                    }));
                });
                databaseUpdateManager.RalnerenClosing += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDatabaseUpdateManager_RalnerenClosing(sender, args);
                    }));
                });
                databaseUpdateManager.CatalogueClosed += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_CatalogueClosed(sender, args);
                    }));
                });
                databaseUpdateManager.CatalogueDatabaseUpdateStarting += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_CatalogueDatabaseUpdateStarting(sender, args);
                    }));
                });
                databaseUpdateManager.CatalogueStarting += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_CatalogueStarting(sender, args);
                    }));
                });
                databaseUpdateManager.CatalogueStarted += new EventHandler<CatalogueEventArgs>((sender, args) =>
                {
                    Invoke(new Action(() =>
                    {
                        CatalogueDataUpdateManager_CatalogueStarted(sender, args);
                    }));
                });
                _databaseUpdateManagers.Add(databaseUpdateManager);

                // monitor settings
                _autoCloseDelay = Math.Max(_autoCloseDelay, upData.DelayTimeBeforeUpdaterIsClosed);
                // Together with the Math.Max above, the close delay becomes the largest over all
                // entries (0, 3000 and 1500 give 3000), and auto-close stays on once any entry
                // turns it on.
                if (!_autoCloseAfterUpdate) _autoCloseAfterUpdate = upData.CloseUpdaterAutomatically;

                // Runs for every entry during construction, before any update starts.
                PermissionTools.SetFolderPermissionIfRequired(fi.DirectoryName);
            }
        }

        /// <summary>
        /// Reads name=value lines from a text file and writes each value into the argument array
        /// through OverwriteSetting; unreadable lines and an unreadable file are ignored.
        /// </summary>
        private static void OverwriteSettingsFromFile(String fileName, String[] commandLineArgs)
        {
            string _settingNameToOverwrite = String.Empty;
            try
            {
                using (StreamReader fs = new StreamReader(fileName))
                {

                    string settingLine;
                    while ((settingLine = fs.ReadLine()) != null)
                    {
                        try
                        {
                            // Splitting drops empty pieces, so a line without a value such as
                            // 'key=' gives one piece and is skipped.
                            string[] split = settingLine.Split(new char[] { '=' },
                                StringSplitOptions.RemoveEmptyEntries);
                            string value = String.Empty;

                            // The first piece is the name and the remaining pieces are joined
                            // without their '=' signs: 'a=b=c' gives name 'a' and value 'bc'.
                            if (split.Length > 1)
                            {
                                for (int i = 0; i < split.Length; i++)
                                {
                                    if (i == 0)
                                        _settingNameToOverwrite = split[i];
                                    else
                                        value += split[i];
                                }
                                OverwriteSetting(_settingNameToOverwrite, value, ref commandLineArgs);
                            }
                        }
                        catch (Exception) {}
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Maps a setting name, compared in lower case, to a fixed position in the argument array
        /// and replaces the element there.
        /// </summary>
        private static void OverwriteSetting(String settingName,
            String value, ref String[] commandLineArgs)
        {
            Dictionary<String, int> overwritableSettingIndexes = new Dictionary<string, int>();
            overwritableSettingIndexes.Add("catalogueupdateurl", 5);
            overwritableSettingIndexes.Add("databaseupdateurl", 6);
            overwritableSettingIndexes.Add("deletedownloads", 10);
            overwritableSettingIndexes.Add("deletebackups", 11);
            overwritableSettingIndexes.Add("errorlogfilepath", 12);
            // Unknown names are ignored; for example 'DeleteBackups' becomes 'deletebackups' and
            // maps to position 11.
            if (overwritableSettingIndexes.ContainsKey(settingName.ToLower()))
            {
                int index = overwritableSettingIndexes[settingName.ToLower()];
                // A position past the end is skipped rather than growing the array, so with 11
                // arguments position 11 is ignored; otherwise the element is replaced in the
                // caller's array.
                if (index < commandLineArgs.Length)
                    commandLineArgs[index] = value;

            }
        }

        /// <summary>
        /// Reads the numeric DBTimestamp property from the _DatabaseStatus table of the given
        /// database file, and returns 0 when it can't be read.
        /// </summary>
        internal static long GetDatabaseTimestamp(String databaseFileName)
        {
            long databaseTimestamp = 0;
            OleDatabaseConnection con = new OleDatabaseConnection(
                databaseFileName, "");
            try
            {
                con.Open();
                // The [PropertyName:] placeholder is bound by the parameter collection below, so
                // the property name isn't written into the SQL text.
                string query = "SELECT [Value] FROM [_DatabaseStatus] WHERE ([_DatabaseStatus].[Property] = [PropertyName:]);";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> queryParameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                queryParameters.Add(new OleDatabaseCommandParameter("PropertyName:",
                    System.Data.OleDb.OleDbType.VarChar, "DBTimestamp"));
                using (OleDatabaseCommand cmd = new OleDatabaseCommand(con.Reference, query, queryParameters))
                {
                    SysDb.DataTable dt = (SysDb.DataTable)cmd.Execute();
                    // Only a single matching row counts; no rows or several rows fall through and
                    // return 0.
                    if (dt.Rows.Count == 1)
                    {
                        // The value column is converted to text and parsed; a non-numeric value
                        // throws and is turned into 0 by the catch.
                        databaseTimestamp = Int64.Parse(dt.Rows[0]["Value"].ToString());
                        return databaseTimestamp;
                    }
                }
            }
            catch
            {
                // Any failure, from opening the file to parsing the value, yields 0 instead of an
                // exception.
                databaseTimestamp = 0;
                return databaseTimestamp;
            }
            finally
            {
                // Runs on every path, including the early returns, so the connection is closed
                // whenever it was left open.
                if (con.State != OleDatabaseConnectionState.Closed)
                    con.Close();
            }
            return databaseTimestamp;
        }

        /// <summary>
        /// Appends text to the error log file of the entry at _currentUpdaterIndex; nothing is
        /// written when that entry has no log file name, and any exception is swallowed so logging
        /// never interrupts the update.
        /// </summary>
        private void WriteErrorLog(String text)
        {
            try
            {
                string errorLogFileName = _updateData[_currentUpdaterIndex].ErrorLogFileName;
                if (!String.IsNullOrEmpty(errorLogFileName))
                {
                    TextFileUtilities.WriteToTextFile(errorLogFileName, text);
                }
            }
            catch { }
        }


        /// <summary>
        /// Makes the given entry current and starts its catalogue manager; it is called only from
        /// the Load handler, with 0.
        /// </summary>
        private void StartCatalogueUpdate(int index)
        {
            try
            {
                _currentUpdaterIndex = index;
                StandardCatalogueUpdateManager catalogueUpdateManager = _catalogueUpdateManagers[_currentUpdaterIndex];
                // A null slot closes the form directly rather than going through AutoClose.
                if (catalogueUpdateManager == null)
                {
                    Close();
                    return;
                }
                // Exceptions from starting are shown in the report box and logged with their stack
                // trace, and the form stays open.
                catalogueUpdateManager.StartUpdate();
            }
            catch (Exception ex)
            {
                AddStatusMessage(ex.Message);
                WriteErrorLog(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Makes the entry current and starts its database manager; a null slot ends the run
        /// through the non-forced AutoClose. Unlike StartCatalogueUpdate, there is no catch here.
        /// </summary>
        private void StartDatabaseUpdate(int index)
        {
            _currentUpdaterIndex = index;
            StandardCatalogueDatabaseUpdateManager dbManager = _databaseUpdateManagers[_currentUpdaterIndex];
            if (dbManager != null)
            {
                dbManager.StartUpdate();
            }
            else
            {
                AutoClose();
            }
        }

        #region General events

        /// <summary>
        /// Setting the minimum size to the current size, with the designer's maximum width of 536,
        /// leaves the window resizable only in height, up to the maximum height.
        /// </summary>
        void UpdaterForm_Load(object sender, EventArgs e)
        {
            MinimumSize = Size;
            // Starting here, after the window handle exists, lets the managers' Invoke calls reach
            // the handlers.
            StartCatalogueUpdate(0);
        }

        #endregion

        #region Catalogue update events

        /// <summary>
        /// The update label shown comes from the current entry's CatalogueUpdateLabel.
        /// </summary>
        void CatalogueUpdateManager_Starting(object sender, EventArgs e)
        {
            String text = String.Format(Resources.StatusStartingUpdate,
                _updateData[_currentUpdaterIndex].CatalogueUpdateLabel);
            AddStatusMessage(text);
            label1.Text = text;
        }

        /// <summary>
        /// Adds a line break before every message except the first, so the box never starts with an
        /// empty line; an empty message leaves a blank separator line.
        /// </summary>
        private void AddStatusMessage(String message)
        {
            textBoxReport.AppendText(String.IsNullOrEmpty(textBoxReport.Text) ? String.Empty : Environment.NewLine);
            textBoxReport.AppendText(message);
        }

        /// <summary>
        /// Only a Completed status moves on to the database updates, always beginning at entry 0;
        /// any other status ends the run through AutoClose.
        /// </summary>
        void CatalogueUpdateManager_Finished(object sender, FinishEventArgs e)
        {
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Continuous;
            label1.Text = e.Message;
            AddStatusMessage(e.Message);
            if (e.Status == FinishStatus.Completed)
                StartDatabaseUpdate(0);
            else
                AutoClose();
        }

        /// <summary>
        /// Resets the progress bar, reports and logs the abort, and ends the run; no database
        /// update follows from here.
        /// </summary>
        void CatalogueUpdateManager_Aborted(object sender, AbortEventArgs e)
        {
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Continuous;
            label1.Text = e.Message;
            AddStatusMessage(String.Format(Resources.StatusUpdateAborted,
                _updateData[_currentUpdaterIndex].CatalogueUpdateLabel));
            AddStatusMessage(e.Message);
            WriteErrorLog("Catalogue update aborted: " + e.Message);
            AutoClose();
        }

        /// <summary>
        /// Reports the error and logs the message plus any attached exception, but neither cancels
        /// nor closes; what follows is left to the manager's later events.
        /// </summary>
        void CatalogueUpdateManager_Error(object sender, Update.ErrorEventArgs e)
        {
            label1.Text = Resources.LabelError + e.Message;
            AddStatusMessage(Resources.StatusErrorOccured);
            AddStatusMessage(e.Message);
            WriteErrorLog(e.Message);
            if (e.Optional is Exception)
                WriteErrorLog(((Exception)e.Optional).Message);
        }

        /// <summary>
        /// With prompts suppressed the download goes ahead without asking; otherwise answering No
        /// cancels the current catalogue manager.
        /// </summary>
        void CatalogueUpdateManager_DownloadRequest(object sender, RequestEventArgs e)
        {
            if (!_updateData[_currentUpdaterIndex].SuppressUserRequestMessages)
            {
                if (MessageBox.Show(Resources.MessageBoxNewVersionAvailableContent,
                    Resources.MessageBoxNewVersionAvailableTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                {
                    _catalogueUpdateManagers[_currentUpdaterIndex].Cancel();
                }
            }
        }

        /// <summary>
        /// ProgressPercentage goes straight to the bar, whose range is left at its default of 0 to
        /// 100; the label shows received and total sizes formatted by ConvertFileSize.
        /// </summary>
        void CatalogueUpdateManager_DownloadProgressChanged(object sender, NetDownloaderProgressEventArgs e)
        {
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.Value = e.ProgressPercentage;
            label1.Text = String.Format(Resources.LabelDownloadingProgress,
                TextFileUtilities.ConvertFileSize(e.BytesReceived),
                TextFileUtilities.ConvertFileSize(e.TotalBytesToReceive));
        }

        /// <summary>
        /// Download errors are written to the error log, together with any exception attached in
        /// e.Optional.
        /// </summary>
        void CatalogueUpdateManager_DownloadFinished(object sender, DownloadCompletedEventArgs e)
        {
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Continuous;
            label1.Text = "";
            AddStatusMessage(Resources.StatusUpdateDownloadedSuccesfully);
            if (e.DownloadCompletedArgs.Error != null)
            {
                WriteErrorLog("Catalogue download complete with errors.");
                if (e.Optional is Exception)
                    WriteErrorLog(((Exception)e.Optional).Message);
            }
        }

        void CatalogueUpdateManager_CatalogueUpdateRequest(object sender, RequestEventArgs e)
        {
            if (!_updateData[_currentUpdaterIndex].SuppressUserRequestMessages)
            {
                String path = _catalogueUpdateManagers[_currentUpdaterIndex].CatalogueUpdatePath;
                // The prompt shows the update path, a backslash, a line break and then the
                // downloaded file name from the release information in e.Optional; No records the
                // cancellation and cancels the manager.
                if (MessageBox.Show(String.Format(Resources.MessageBoxSetupDownloadedContent,
                    path + "\\\n" + ((CatalogueUpdateReleaseInformation)e.Optional).FileName),
                    Resources.MessageBoxSetupDownloadedTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                {
                    AddStatusMessage(Resources.StatusInstallationCancelled);
                    _catalogueUpdateManagers[_currentUpdaterIndex].Cancel();
                }
            }
        }

        void CatalogueUpdateManager_CatalogueClosing(object sender, CatalogueEventArgs e)
        {
            // The closing message is shown only while a process named like the catalogue
            // executable is running; the match uses the file name without extension, so Viewer.exe
            // is looked up as Viewer.
            if (System.Diagnostics.Process.GetProcessesByName(
                Path.GetFileNameWithoutExtension(
                _catalogueUpdateManagers[_currentUpdaterIndex].CatalogueExecutable.ExecutableFileName)).Length != 0)
            {
                AddStatusMessage(e.Message);
            }
        }

        void CatalogueUpdateManager_CatalogueClosed(object sender, CatalogueEventArgs e)
        {
            AddStatusMessage(e.Message);
            label1.Text = e.Message;
        }

        /// <summary>
        /// Setup reports no percentage, so the bar switches to marquee mode with a 25 millisecond
        /// animation step until SetupFinished restores continuous mode.
        /// </summary>
        void CatalogueUpdateManager_CatalogueSetupStarting(object sender, SetupEventArgs e)
        {
            AddStatusMessage(Resources.StatusSetupStarted);
            label1.Text = e.Message;
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.MarqueeAnimationSpeed = 25;
        }

        void CatalogueUpdateManager_CatalogueSetupProgress(object sender, SetupEventArgs e)
        {
            label1.Text = e.Message;
        }

        void CatalogueUpdateManager_CatalogueSetupFinished(object sender, SetupEventArgs e)
        {
            AddStatusMessage(Resources.StatusCatalogueUpdated);
            label1.Text = e.Message;
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Continuous;
        }

        void CatalogueUpdateManager_CatalogueStarting(object sender, CatalogueEventArgs e)
        {
            AddStatusMessage(e.Message);
            label1.Text = e.Message;
        }

        void CatalogueUpdateManager_CatalogueStarted(object sender, CatalogueEventArgs e)
        {
            AddStatusMessage(e.Message);
            label1.Text = e.Message;
        }

        #endregion

        #region Catalogue data update events

        /// <summary>
        /// Opens the database phase of the current entry; the label announces the index download
        /// that the manager begins with.
        /// </summary>
        void CatalogueDataUpdateManager_Starting(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Continuous;
            label1.Text = Resources.LabelStartingDownloadingDataUpdateIndex;
            AddStatusMessage(String.Format(Resources.StatusStartingDatabaseUpdate,
                  _updateData[_currentUpdaterIndex].CatalogueUpdateLabel));
        }

        /// <summary>
        /// Advances _currentUpdaterIndex and starts the next entry's database update after a blank
        /// separator line; past the last entry the index is stepped back so later lookups such as
        /// WriteErrorLog stay in range, then AutoClose runs.
        /// </summary>
        void CatalogueDataUpdateManager_Finished(object sender, FinishEventArgs e)
        {
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Continuous;
            label1.Text = "";
            AddStatusMessage(e.Message);
            // Example with two entries: finishing index 0 gives 1, which is below 2, so entry 1
            // starts; finishing index 1 gives 2, so the index returns to 1 and the run ends.
            if (_catalogueUpdateManagers.Count > ++_currentUpdaterIndex)
            {
                AddStatusMessage(String.Empty);
                StartDatabaseUpdate(_currentUpdaterIndex);
            }
            else
            {
                _currentUpdaterIndex--;
                AutoClose();
            }
        }

        /// <summary>
        /// Handled like Finished, so an aborted database update still lets the next entry run; the
        /// abort message appears only in the label.
        /// </summary>
        void CatalogueDataUpdateManager_Aborted(object sender, AbortEventArgs e)
        {
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Continuous;
            label1.Text = e.Message;
            if (_catalogueUpdateManagers.Count > ++_currentUpdaterIndex)
            {
                AddStatusMessage(String.Empty);
                StartDatabaseUpdate(_currentUpdaterIndex);
            }
            else
            {
                _currentUpdaterIndex--;
                AutoClose();
            }
        }

        /// <summary>
        /// Always reports the message, but writes to the error log only when an exception is
        /// attached, framed by a '---' separator line.
        /// </summary>
        void CatalogueDataUpdateManager_Error(object sender, Update.ErrorEventArgs e)
        {
            AddStatusMessage(e.Message);
            if (e.Optional is Exception)
            {
                WriteErrorLog("---");
                WriteErrorLog("Error during data update: " + ((Exception)e.Optional).Message);
                WriteErrorLog("Status message: " + e.Message);
            }
        }

        /// <summary>
        /// The label names the index file by the last segment of the current entry's index URL, as
        /// Path.GetFileName returns it, followed by received and total sizes.
        /// </summary>
        void CatalogueDataUpdateManager_DownloadIndexInfoFileProgressChanged(object sender, NetDownloaderProgressEventArgs e)
        {
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.Value = e.ProgressPercentage;
            String text = String.Format(Resources.LabelDownloadingDataIndexProgress,
                Path.GetFileName(_updateData[_currentUpdaterIndex].CatalogueDatabaseUpdateIndexUrl),
                TextFileUtilities.ConvertFileSize(e.BytesReceived),
                TextFileUtilities.ConvertFileSize(e.TotalBytesToReceive));
            label1.Text = text;
        }

        void CatalogueDataUpdateManager_DownloadIndexInfoFileFinished(object sender, DownloadUpdateIndexFileCompletedEventArgs e)
        {
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Continuous;
            label1.Text = "";
        }

        /// <summary>
        /// Only announces that an update is available; the event arguments aren't used.
        /// </summary>
        void CatalogueDataUpdateManager_ReportRelevantUpdate(object sender, ReportRelevantUpdateEventArgs e)
        {
            AddStatusMessage(Resources.StatusDatabaseAvailable);
        }

        /// <summary>
        /// With prompts suppressed the download goes ahead; otherwise No reports the cancellation,
        /// cancels the current database manager and calls its CleanUp.
        /// </summary>
        void CatalogueDataUpdateManager_DownloadRelevantUpdateRequest(object sender, RequestEventArgs e)
        {
            if (!_updateData[_currentUpdaterIndex].SuppressUserRequestMessages)
            {
                if (MessageBox.Show(Resources.MessageBoxUpdateAvailableContent,
                    Resources.MessageBoxUpdateAvailableTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                {
                    AddStatusMessage(String.Format(Resources.StatusDatabaseUpdateCancelled,
                        _updateData[_currentUpdaterIndex].CatalogueUpdateLabel));
                    _databaseUpdateManagers[_currentUpdaterIndex].Cancel();
                    _databaseUpdateManagers[_currentUpdaterIndex].CleanUp();
                }
            }
            // Runs whether or not the user declined, on the directory stored for this entry in the
            // constructor.
            PermissionTools.SetFolderPermissionIfRequired(_databasePaths[_currentUpdaterIndex]);
        }

        void CatalogueDataUpdateManager_DownloadRelevantUpdateStarting(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
        }

        /// <summary>
        /// The file name in the label comes from the DownloadUrl of the file information passed in
        /// e.Optional.
        /// </summary>
        void CatalogueDataUpdateManager_DownloadRelevantUpdateFileProgressChanged(object sender, NetDownloaderProgressEventArgs e)
        {
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.Value = e.ProgressPercentage;
            label1.Text = String.Format(Resources.LabelDownloadingFileProgress,
                Path.GetFileName(((CatalogueDatabaseUpdateFileInformation)e.Optional).DownloadUrl),
                TextFileUtilities.ConvertFileSize(e.BytesReceived),
                TextFileUtilities.ConvertFileSize(e.TotalBytesToReceive));
        }

        void CatalogueDataUpdateManager_DownloadRelevantUpdateFileFinished(object sender, DownloadUpdateFileCompletedEventArgs e)
        {
            progressBar1.Value = 0;
            progressBar1.Style = ProgressBarStyle.Continuous;
            label1.Text = Resources.LabelDownloadFinished;
        }

        /// <summary>
        /// Declining cancels the database manager and goes to the non-forced AutoClose, so the
        /// window stays open unless auto-close is on.
        /// </summary>
        void CatalogueDataUpdateManager_CatalogueDatabaseUpdateRequest(object sender, RequestEventArgs e)
        {
            AddStatusMessage(Resources.StatusUpdareDownloadsComplete);
            // Unlike the request to close RalneRen, this confirmation can be suppressed by
            // SuppressUserRequestMessages.
            if (!_updateData[_currentUpdaterIndex].SuppressUserRequestMessages)
            {
                if (MessageBox.Show(Resources.MessageBoxUpdaterReadyToUpdateDatabaseContent,
                    Resources.MessageBoxUpdaterReadyToUpdateDatabaseTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                {
                    AddStatusMessage(Resources.StatusDatabaseInstallationCancelled);
                    _databaseUpdateManagers[_currentUpdaterIndex].Cancel();
                    AutoClose();
                }
            }
        }

        /// <summary>
        /// No reports the refusal, cancels the current database manager and goes to AutoClose, just
        /// as declining the database installation does.
        /// </summary>
        void CatalogueDatabaseUpdateManager_RalnerenClosingRequest(object sender, RequestEventArgs e)
        {
            AddStatusMessage(Resources.MessageRequestToCloseRalneren);
            if (MessageBox.Show(Resources.MessageBoxCloseRalnerenContent,
                Resources.MessageBoxCloseRalnerenTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
            {
                AddStatusMessage(Resources.StatusRalnerenClosingRequestCancelled);
                _databaseUpdateManagers[_currentUpdaterIndex].Cancel();
                AutoClose();
            }
        }

        /// <summary>
        /// This and the following lifecycle handlers echo the manager's message to both the report
        /// box and the label.
        /// </summary>
        void CatalogueDataUpdateManager_CatalogueClosing(object sender, CatalogueEventArgs e)
        {
            AddStatusMessage(e.Message);
            label1.Text = e.Message;
        }

        void CatalogueDatabaseUpdateManager_RalnerenClosing(object sender, CatalogueEventArgs e)
        {
            AddStatusMessage(e.Message);
            label1.Text = e.Message;
        }

        void CatalogueDataUpdateManager_CatalogueClosed(object sender, CatalogueEventArgs e)
        {
            AddStatusMessage(e.Message);
            label1.Text = e.Message;
        }

        void CatalogueDataUpdateManager_CatalogueDatabaseUpdateStarting(object sender, CatalogueEventArgs e)
        {
            AddStatusMessage(e.Message);
            label1.Text = e.Message;
        }

        void CatalogueDataUpdateManager_CatalogueStarting(object sender, CatalogueEventArgs e)
        {
            AddStatusMessage(e.Message);
            label1.Text = e.Message;
        }

        void CatalogueDataUpdateManager_CatalogueStarted(object sender, CatalogueEventArgs e)
        {
            AddStatusMessage(e.Message);
            label1.Text = e.Message;
        }

        #endregion

        /// <summary>
        /// Non-forced close: it acts only when some entry asked for auto-close.
        /// </summary>
        private void AutoClose()
        {
            AutoClose(false);
        }

        /// <summary>
        /// Ends the run when auto-close is on or forceClose is true, either after _autoCloseDelay
        /// milliseconds by timer or at once when the delay is 0; otherwise the window stays open
        /// for the user to read and close.
        /// </summary>
        private void AutoClose(bool forceClose)
        {
            // Repaints the form first, so the latest status messages are visible before any exit.
            Update();
            // The non-short-circuit | evaluates both flags and gives the same result as || would.
            if (_autoCloseAfterUpdate | forceClose)
            {
                if (_autoCloseDelay > 0)
                {
                    // Timer.Interval is in milliseconds, so a delay of 3000 exits about three
                    // seconds later.
                    this.timerCloseDelay.Interval = _autoCloseDelay;
                    // The Tick handler is attached here rather than in the designer, so the timer
                    // has no handler until a delayed close is requested.
                    this.timerCloseDelay.Tick += new EventHandler(timerCloseDelay_Tick);
                    this.timerCloseDelay.Enabled = true;
                    this.timerCloseDelay.Start();
                }
                else
                {
                    // Application.Exit closes all forms and ends the message loop.
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Fires once the delay has elapsed and ends the application.
        /// </summary>
        void timerCloseDelay_Tick(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
