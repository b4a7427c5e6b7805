/*
 * Removes the type-10 rows from LanguageDependentInfo for every ID that has more than one distinct
 * LanguageDependentInfoTypeID, and leaves IDs with a single type untouched. FixIssue walks the
 * distinct IDs on one connection, running one query per ID. Exceptions are not caught here; they
 * reach the caller after the finally block closes the connection.
 */
namespace Structure.FixTools
{
    using System.Data;

    using Landeno.Data.OleDatabases;

    /// <summary>Fix wrong language dependent infos entries.</summary>
    internal class WrongDcLdisFixer : IIssueFixer
    {
        /// <summary>Load the id sequences and fix the incorrect language dependent info types used by database versions before and including 3.8.6.1.</summary>
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            DBA productDatabaseAccess = new DBA(pathToDatabaseToUpdate, false);
            try
            {
                productDatabaseAccess.OpenDBConnection();
                string detailsCommand = @"SELECT DISTINCT LanguageDependentInfoTypeID FROM LanguageDependentInfo WHERE ID = [Id:]";
                string deleteStatement = @"DELETE FROM LanguageDependentInfo WHERE ID = [Id:] AND LanguageDependentInfoTypeID = 10";
                var result = productDatabaseAccess.ExecuteDBQuery("SELECT DISTINCT ID FROM LanguageDependentInfo");

                foreach (DataRow row in result.Rows)
                {
                    int tempId = System.Convert.ToInt32(row[0]);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    parameters.Add(new OleDatabaseCommandParameter("[Id:]", System.Data.OleDb.OleDbType.Integer, (object)tempId));
                    var detailsResultSet = productDatabaseAccess.ExecuteDBQuery(detailsCommand, parameters);
                    // Example: ID 7 with types 3 and 10 loses its type-10 rows, while ID 8 with
                    // only type 10 keeps them.
                    if (detailsResultSet.Rows.Count > 1)
                    {
                        // The delete reuses the same parameter collection, because both statements
                        // bind only [Id:].
                        productDatabaseAccess.ExecuteDBNonQuery(deleteStatement, parameters);
                    }
                }
            }
            finally
            {
                productDatabaseAccess.CloseDBConnection();
            }
        }

        /// <summary>A value indicating whether the update is required.</summary>
        public bool UpdateRequired()
        {
            string latestPublishedVersion = "3.8.6.1";
            // Returns the negation of Helper.IsSecondVersionBigger, called with the fixed version
            // string and the last opened version.
            return !Helper.IsSecondVersionBigger(latestPublishedVersion, Helper.LastOpenendWithDmsVersion);
        }
    }
}
