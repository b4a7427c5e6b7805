/*
 * Clears IsReusableLed to null on every LampData row, but only if that column exists; a table
 * without the column is left untouched. The update runs in a transaction that is rolled back and
 * rethrown on failure, and the connection is closed afterwards.
 */
using System.Data;

namespace Structure.FixTools
{
    class LampDataTablePreparationFixer : IIssueFixer
    {
        private DBA _dba;

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);
            try
            {
                _dba.OpenDBConnection();

                if (ColumnExistsWithinTable("IsReusableLed"))
                {
                    //column exists and needs to be normalized
                    _dba.BeginTransaction();
                    _dba.ExecuteDBNonQuery("UPDATE LampData SET IsReusableLed = null;", null, true);
                    _dba.EndTransaction();
                }
            }
            catch
            {
                _dba.RollBackTransaction();
                throw;
            }
            finally
            {
                _dba.CloseDBConnection();
            }
        }

        private bool ColumnExistsWithinTable(string columnName)
        {
            // The decision uses only the columns of this one-row query, not its data.
            DataTable lampData = _dba.ExecuteDBQuery("SELECT TOP 1 * FROM LampData", null, false);
            return lampData.Columns.Contains(columnName);
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.11.0.0");
        }
    }
}
