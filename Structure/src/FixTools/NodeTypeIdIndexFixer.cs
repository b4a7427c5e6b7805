/*
 * Adds an index named NodeTypeID on Node.NodeTypeID when the OLE DB schema does not list one. The
 * DBA is built in the constructor and used by both methods. UpdateRequired checks the schema, and
 * FixIssue issues CREATE INDEX and ignores any error it raises.
 */
using Landeno.Data.OleDatabases;
using StructureEnums;
using System.Data;

namespace Structure.FixTools
{
    public class NodeTypeIdIndexFixer : IIssueFixer
    {
        private readonly DBA _dba;
        public NodeTypeIdIndexFixer(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            try
            {
                _dba.OpenDBConnection();
                _dba.ExecuteDBNonQuery("CREATE INDEX NodeTypeID ON Node (NodeTypeID);"); 
            }
            catch
            { // the job is we tried it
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
                // An exception during the check counts as "no update required".
                return !CheckIfIndexExists("NodeTypeID", "Node");
            }
            catch
            { // we tried it we have no idea about anything :(
                return false;
            }
        }

        private bool CheckIfIndexExists(string indexName, string tableName)
        {
            // These are the OLE DB "Indexes" restrictions: catalog, schema, index name, type and
            // table name, so only an index with this name on this table matches.
            string[] indexRestrictions = { null, null, indexName, null, tableName };
            _dba.OpenDBConnection();
            DataTable inDuplicatedTableNames = _dba.OleDbConnection.GetSchema("Indexes", indexRestrictions);
            _dba.CloseDBConnection();
            return inDuplicatedTableNames.Rows.Count > 0;
        }
    }
}
