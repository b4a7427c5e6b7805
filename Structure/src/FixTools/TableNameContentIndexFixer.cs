namespace Structure.FixTools
{
    using System;
    using Landeno.Data.OleDatabases;

    /// <summary>Fix a database issue, the table TableName should contain a unique constraint on the Content column.</summary>
    public class TableNameContentIndexFixer : IIssueFixer
    {
        private readonly DBA _dba;

        /// <summary>Initializes a new instance of the <see cref="TableNameContentIndexFixer"/> class.</summary>
        /// <param name="pathToDatabaseToUpdate">The path to database to update.</param>
        public TableNameContentIndexFixer(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);
        }

        /// <summary>Fix the actual issue.</summary>
        /// <param name="pathToDatabaseToUpdate">The path to database to update.</param>
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            try
            {
                _dba.OpenDBConnection();
                // Any failure here, such as Content already holding duplicate values, leaves the
                // table unchanged and is not reported.
                _dba.ExecuteDBNonQuery("CREATE UNIQUE INDEX Content ON TableName (Content);");
            }

            // ReSharper disable once CatchAllClause
            catch (Exception)
            {
            }
            finally
            {
                _dba.CloseDBConnection();
            }
        }

        /// <summary>Checks if the unique index has already been created.</summary>
        /// <returns>A value indicating whether the update is required.</returns>
        public bool UpdateRequired()
        {
            try
            {
                // A failing schema read returns false, so the fix is skipped rather than
                // attempted.
                var isAlreadyCreated = CheckIfIndexExists("Content", "TableName");
                return !isAlreadyCreated;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Opens and closes the connection itself. The restriction array follows the OLE DB Indexes
        /// rowset order: catalog, schema, index name, type, table name.
        /// </summary>
        private bool CheckIfIndexExists(string indexName, string tableName)
        {
            // https://docs.microsoft.com/en-us/sql/ado/reference/ado-schema-rowsets/indexes-rowset?view=sql-server-ver15
            var restrictions = new string[] { null, null, indexName, null, tableName };
            _dba.OpenDBConnection();
            var schemaTableInformation = _dba.OleDbConnection.GetSchema("Indexes", restrictions);
            _dba.CloseDBConnection();
            return schemaTableInformation.Rows.Count > 0;
        }
    }
}
