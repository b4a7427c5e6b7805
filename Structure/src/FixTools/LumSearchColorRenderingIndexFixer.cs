/*
 * For search attribute 1293, copies MinValue into SingleValue where SingleValue is null, then
 * clears MinValue and MaxValue on every row of that attribute. For example, Min 80, Max 90, Single
 * null ends as Single 80 with both bounds null.
 */
using System.Data;
using System.IO;
using Landeno.Data.OleDatabases;

namespace Structure.FixTools
{
    class LumSearchColorRenderingIndexFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || File.Exists(pathToDatabaseToUpdate) == false)
            {
                return;
            }

            DBA dba = new DBA(pathToDatabaseToUpdate, false);

            try
            {
                dba.OpenDBConnection();

                string insertQueryOne = "UPDATE LS_AttributeValues SET  SingleValue = MinValue WHERE AttributeID = 1293 AND SingleValue IS NULL";
                dba.ExecuteDBNonQuery(insertQueryOne, null, false);

                // This must run second, because in the opposite order MinValue would already be
                // null when copied. Rows whose SingleValue was already set also lose their bounds
                // here.
                string insertQueryTwo = "UPDATE LS_AttributeValues SET  MinValue = null,  MaxValue = null WHERE AttributeID = 1293";
                dba.ExecuteDBNonQuery(insertQueryTwo, null, false);

            }
            finally
            {
                if (dba.State == ConnectionState.Open)
                {
                    dba.CloseDBConnection();
                }
            }
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.9.0.0");
        }
    }
}
