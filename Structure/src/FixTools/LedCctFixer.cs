/*
 * Gives every LampData row with a null ColorTemp the value 3000, in a transaction that is rolled
 * back, with the exception rethrown, on failure. Rows that already have a ColorTemp keep it.
 */
namespace Structure.FixTools
{
    class LedCctFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            DBA dba = new DBA(pathToDatabaseToUpdate);
            try
            {
                dba.OpenDBConnection();
                dba.BeginTransaction();

                dba.ExecuteDBNonQuery(@"UPDATE LampData SET ColorTemp = 3000 WHERE ColorTemp IS NULL;", null, true);

                dba.EndTransaction();
            }
            catch
            {
                dba.RollBackTransaction();
                throw;
            }
            finally
            {
                dba.CloseDBConnection();
            }
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.11.2.0");
        }
    }
}
