/*
 * Adds an index named CheckSum on FileContent.CheckSum only when the schema shows none.
 * UpdateRequired looks the index up through the OLE DB schema of the DBA built in the constructor,
 * and FixIssue creates the index on that same DBA.
 */
using System.Data;

namespace Structure.FixTools
{
    /// <summary>
    /// Adds the index on FileContent.CheckSum, the column the file content is looked up by.
    /// </summary>
    public class FileContentChecksumIndexFixer : IIssueFixer
    {
        private readonly DBA _dba;

        public FileContentChecksumIndexFixer(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            try
            {
                _dba.OpenDBConnection();
                _dba.ExecuteDBNonQuery("CREATE INDEX CheckSum ON FileContent (CheckSum);", null, false);
            }
            catch
            {
                // Something went wrong during fix.
            }
            finally
            {
                _dba.CloseDBConnection();
            }
        }

        public bool UpdateRequired()
        {
            try
            {
                // Any failure in the lookup, such as a connection that will not open, counts as
                // not due.
                return !CheckIfIndexExists("CheckSum", "FileContent");
            }
            catch
            {
                return false;
            }
        }

        private bool CheckIfIndexExists(string indexName, string tableName)
        {
            // The OLE DB Indexes restrictions are catalog, schema, index name, type and table
            // name, so only an index of this name on this table matches.
            string[] restrictions = { null, null, indexName, null, tableName };

            _dba.OpenDBConnection();
            DataTable index = _dba.OleDbConnection.GetSchema("Indexes", restrictions);
            _dba.CloseDBConnection();

            return index.Rows.Count > 0;
        }
    }
}
