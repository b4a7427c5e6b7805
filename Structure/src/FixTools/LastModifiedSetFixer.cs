/*
 * Stamps every Article row whose LastModified is null with the current UTC time, captured once so
 * all those rows receive the same value. The statement runs through a DbaConnectionScope that is
 * disposed when the using block ends.
 */
using System;
using System.Data.OleDb;
using Landeno.Data.OleDatabases;

namespace Structure.FixTools
{
    class LastModifiedSetFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            using (var connectionScope = new DbaConnectionScope(new DBA(pathToDatabaseToUpdate)))
            {
                var parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("ModifiedData:", OleDbType.DBDate, DateTime.UtcNow),
                };

                // Rows that already carry a LastModified value are not touched.
                string updateCommand = "UPDATE Article SET LastModified = [ModifiedData:] WHERE LastModified is null";
                connectionScope.Dba.ExecuteDBNonQuery(updateCommand, parameterCollection, false);
            }
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.9.0.0");
        }
    }
}
