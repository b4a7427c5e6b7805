/*
 * Adds an index named Content on LanguageDependentInfo.Content when the schema shows no such
 * index. UpdateRequired queries the OLE DB "Indexes" schema and FixIssue creates the index; a
 * failure in either step is swallowed.
 */
using System.Data;

namespace Structure.FixTools
{
    public class LdiContentIndexFixer : IIssueFixer
    {
        private readonly DBA _dba;

        public LdiContentIndexFixer(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            try
            {
                _dba.OpenDBConnection();
                _dba.ExecuteDBNonQuery("CREATE INDEX Content ON LanguageDependentInfo (Content);", null, false);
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
                // An exception during the check yields false, so the fix is skipped rather than
                // attempted.
                return !CheckIfIndexExists("Content", "LanguageDependentInfo");
            }
            catch
            {
                return false;
            }
        }

        private bool CheckIfIndexExists(string indexName, string tableName)
        {
            // Restrictions follow the OLE DB Indexes schema order: catalog, schema, index name,
            // type, table name. A null leaves that field unrestricted.
            string[] restrictions = { null, null, indexName, null, tableName };

            _dba.OpenDBConnection();
            DataTable index = _dba.OleDbConnection.GetSchema("Indexes", restrictions);
            _dba.CloseDBConnection();

            return (index.Rows.Count > 0);
        }
    }
}
