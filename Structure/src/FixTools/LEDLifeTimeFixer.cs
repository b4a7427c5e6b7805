/*
 * Sets LifeTime to 50 on every LampData row flagged IsAbsolutePhotometry = 1, inside a transaction
 * that is rolled back and rethrown on failure.
 */
using Landeno.Data.OleDatabases;

namespace Structure.FixTools
{
    class LEDLifeTimeFixer : IIssueFixer
    {
        private DBA _dba;

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            try
            {
                _dba = new DBA(pathToDatabaseToUpdate);
                _dba.OpenDBConnection();
                _dba.BeginTransaction();

                string updateCommandString = "UPDATE LampData SET LifeTime = 50 WHERE IsAbsolutePhotometry = 1;";
                // The statement has no placeholders, so an empty parameter collection is passed.
                _dba.ExecuteDBNonQuery(updateCommandString, new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>(), true);

                _dba.EndTransaction();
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

        public bool UpdateRequired()
        {
            // The check is inclusive: a previous database version of 21 still triggers the fix,
            // while 22 does not.
            return Helper.PreviousDatabaseVersion <= 21;
        }
    }
}
