/*
 * Ensures LampData has an IsReusableLed text column: it adds the column when missing and otherwise
 * resets every value other than '1' to null. Exceptions are not caught here and reach the caller.
 */
using Landeno.Data.OleDatabases;
using System.Data;

namespace Structure.FixTools
{
    class LampDataTableFixer : IIssueFixer
    {
        private DBA _dba;

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);

            _dba.OpenDBConnection();

            // In the normalising branch, rows holding null are not matched by <> '1' and stay
            // null, so afterwards each value is either '1' or null.
            if (!ColumnExistsWithinTable("IsReusableLed"))
            {
                //column does not exist and needs to be created
                _dba.ExecuteDBNonQuery("ALTER TABLE LampData ADD COLUMN `IsReusableLed` VarChar(255)", null, false);
            }
            else
            {
                //column exists and needs to be normalized
                _dba.ExecuteDBNonQuery("UPDATE LampData SET IsReusableLed = null WHERE IsReusableLed <> '1'", null, false);
            }

            _dba.CloseDBConnection();
        }

        private bool ColumnExistsWithinTable(string columnName)
        {
            // Only the column set of this result is used; the TOP 1 row itself is never read.
            DataTable lampData = _dba.ExecuteDBQuery("SELECT TOP 1 * FROM LampData", null, false);
            return lampData.Columns.Contains(columnName);
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.10.10.0");
        }
    }
}
