/*
 * Fills in missing lamp color temperatures in two passes, each over its own connection.
 * GetColorTemperaturesToWrite reads the lamp list and, where the database has no ColorTemp, takes
 * the color text from the lamp's geometry, cleans and parses it, and maps LampDataID to a
 * temperature. WriteColorTemperaturesToDatabase then writes that map in one transaction. Read
 * errors go to the shared error list and whatever was collected so far is still written, while
 * write errors are rolled back without being reported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Structure.FixTools
{
    class LampColorTemperatureSetter : IIssueFixer
    {
        private readonly List<ErrorItem> _errors;
        /// <summary>
        /// Set by FixIssue before either pass runs; both helpers open their own DBA on this path.
        /// </summary>
        private string _pathToDatabase;

        public LampColorTemperatureSetter(List<ErrorItem> errors)
        {
            _errors = errors;
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || File.Exists(pathToDatabaseToUpdate) == false)
            {
                return;
            }

            _pathToDatabase = pathToDatabaseToUpdate;
            Dictionary<int, int> colorTemperaturesToWrite = GetColorTemperaturesToWrite();

            WriteColorTemperaturesToDatabase(colorTemperaturesToWrite);
        }

        public bool UpdateRequired()
        {
            // Returns the helper's result directly: false from IsSecondVersionBigger means no
            // update, and true means the fix runs.
            if (Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.8.1.0") == false)
            {
                return false;
            }

            return true;
        }

        private void WriteColorTemperaturesToDatabase(Dictionary<int, int> colorTemperaturesToWrite)
        {
            DBA dba;
            try
            {
                // If the DBA cannot be constructed, the method returns silently and nothing is
                // written.
                dba = new DBA(_pathToDatabase, false);
            }
            catch
            {
                return;
            }

            try
            {
                dba.OpenDBConnection();
                dba.BeginTransaction();
                foreach (var id in colorTemperaturesToWrite.Keys)
                {
                    int colorTempToWrite;
                    if (colorTemperaturesToWrite.TryGetValue(id, out colorTempToWrite))
                    {
                        // Each pair in the map becomes one UPDATE keyed by LampData ID; for
                        // example, 12 → 3000 gives "UPDATE LampData SET ColorTemp = 3000 WHERE
                        // ID=12;".
                        string updateCommandString = $"UPDATE LampData SET ColorTemp = {colorTempToWrite} WHERE ID={id};";
                        dba.ExecuteDBNonQuery(updateCommandString, null, true);
                    }
                }
            }
            catch (Exception)
            {
                dba.RollBackTransaction();
            }
            finally
            {
                dba.EndTransaction();
                if (dba.State == ConnectionState.Open)
                {
                    dba.CloseDBConnection();
                }
            }
        }

        /// <summary>
        ///     Goes through all lamps of the database and collects all LampData IDs without a color temperature and gets the color temperature from the lamp file
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, int> GetColorTemperaturesToWrite()
        {
            DBA dba;
            Dictionary<int, int> colorTemperaturesToWrite = new Dictionary<int, int>();
            try
            {
                dba = new DBA(_pathToDatabase);
            }
            catch
            {
                return colorTemperaturesToWrite;
            }

            try
            {
                dba.OpenDBConnection();
                DataTable lampDataTable = dba.GetLampList(0, false, false);
                foreach (DataRow dataRow in lampDataTable.Rows)
                {
                    // Rows without an Id are skipped. A null LampDataID, however, makes
                    // Convert.ToInt32 throw, which ends the loop and lands in the catch with the
                    // map collected so far.
                    if (dataRow["Id"] != DBNull.Value)
                    {
                        int lampId = Convert.ToInt32(dataRow["Id"]);
                        int lampDataId = Convert.ToInt32(dataRow["LampDataID"]);
                        string colorTemperature = string.Empty;
                        if (dataRow["ColorTemp"] != DBNull.Value)
                        {
                            colorTemperature = Convert.ToString(dataRow["ColorTemp"]);
                        }

                        LampGeometry lampGeometry = dba.GetLampUsingFileCache(lampId);
                        if (lampGeometry != null)
                        {
                            // Only lamps whose database ColorTemp is empty and whose geometry
                            // reports a non-empty color at index 0 are considered.
                            if (string.IsNullOrEmpty(lampGeometry.GetLampColor(0)) == false && string.IsNullOrEmpty(colorTemperature))
                            {
                                string lampColor = CleanLampColor(lampGeometry.GetLampColor(0));

                                int lampColorNumeric = 0;
                                if (int.TryParse(lampColor, out lampColorNumeric))
                                {
                                    int colorTemperatureFromLampColor = GetColorTemperatureFromLampColor(lampColorNumeric);
                                    // When several lamps share a LampDataID, the first one found
                                    // wins; a result of -1 from the conversion means the color
                                    // could not be mapped and is not stored.
                                    if (colorTemperaturesToWrite.ContainsKey(lampDataId) == false && colorTemperatureFromLampColor != -1)
                                    {
                                        colorTemperaturesToWrite.Add(lampDataId, colorTemperatureFromLampColor);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _errors.Add(new ErrorItem(ex, "Exception occured in LampColorTemperatureSetter."));
            }
            finally
            {
                if (dba.State == ConnectionState.Open)
                {
                    dba.CloseDBConnection();
                }
            }

            return colorTemperaturesToWrite;
        }

        /// <summary>
        /// Values above 1000 are taken unchanged, e.g. 4000 → 4000. Values from 901 to 999 give
        /// (value − 900) × 1000, e.g. 930 → 30000. Everything else, including 1000 and 900, yields
        /// -1.
        /// </summary>
        private int GetColorTemperatureFromLampColor(int lampColorNumeric)
        {
            int result = -1;
            if (lampColorNumeric > 1000)
            {
                result = lampColorNumeric;
            }
            if (lampColorNumeric < 1000 && lampColorNumeric > 900)
            {
                result = (lampColorNumeric - 900) * 1000;
            }

            return result;
        }

        /// <summary>
        /// Strips letters and prefixes before parsing, e.g. " ww/2700K " → "ww/2700" → "2700". Text
        /// that is still not numeric afterwards is dropped by int.TryParse in the caller.
        /// </summary>
        private string CleanLampColor(string lampColor)
        {
            return lampColor
                .Trim()
                .Replace("K", "")
                .Replace("ww/", "")
                .Replace("WW/", "")
                .Replace("k", "")
                .Replace("2700/", "")
                .Replace("3000/", "")
                .Replace("3200/", "")
                .Replace("C", "")
                .Replace("CW", "")
                .Replace("W/", "");
        }
    }
}
