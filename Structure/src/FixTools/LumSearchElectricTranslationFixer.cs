/*
 * Sets the display name of search attribute 1299 for LanguageID 2057 to "Dimmable 1..10V". Only an
 * existing row is changed; if none matches, nothing is inserted. Exceptions are not caught here
 * and reach the caller after the connection is closed.
 */
using System.Data;
using System.IO;
using Landeno.Data.OleDatabases;

namespace Structure.FixTools
{
    class LumSearchElectricTranslationFixer : IIssueFixer
    {
        private string _pathToDatabase;

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // An empty or nonexistent path makes the fix a no-op.
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || File.Exists(pathToDatabaseToUpdate) == false)
            {
                return;
            }

            _pathToDatabase = pathToDatabaseToUpdate;
            DBA dba = new DBA(_pathToDatabase, false);

            try
            {
                dba.OpenDBConnection();

                string updateQuery = "UPDATE LS_AttributeText SET DisplayName = 'Dimmable 1..10V' WHERE AttributeID = 1299 AND LanguageID = 2057";
                dba.ExecuteDBNonQuery(updateQuery, null, false);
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
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.8.3.0");
        }
    }
}
