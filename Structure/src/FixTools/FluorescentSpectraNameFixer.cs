/*
 * Corrects the misspelling "Flourescent" to "Fluorescent" in the labels of Spectrum rows with ID
 * below 27. It rewrites each selected row inside one transaction. Any failure rolls back all label
 * changes and is rethrown, and the connection is closed in every case.
 */
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Landeno.Data.OleDatabases;

namespace Structure.FixTools
{
    class FluorescentSpectraNameFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            DBA dba = new DBA(pathToDatabaseToUpdate);
            try
            {
                dba.OpenDBConnection();
                dba.BeginTransaction();

                // Columns are read by position: index 0 is taken as the integer ID and index 1 as
                // the current label, so this relies on the column order of the Spectrum table.
                var spectrumEntries = dba.ExecuteDBQuery("SELECT * FROM Spectrum WHERE ID < 27;", null, true).AsEnumerable();

                foreach (var spectrum in spectrumEntries)
                {
                    string currentName = spectrum.ItemArray[1].ToString();
                    // Every selected row is updated, including rows without the misspelling, which
                    // get their own label written back unchanged.
                    string newName = currentName.Replace("Flourescent", "Fluorescent");

                    dba.ExecuteDBNonQuery($"UPDATE Spectrum SET Label = [Label:] WHERE ID = {(int) spectrum.ItemArray[0]};",
                        new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                        {
                            new OleDatabaseCommandParameter("Label", OleDbType.VarWChar, newName)
                        }, true);
                }
                dba.EndTransaction();
            }
            catch
            {
                dba.RollBackTransaction();
                throw;
            }
            finally
            {
                dba.CloseDBConnection();
            }
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.11.0.0");
        }
    }
}
