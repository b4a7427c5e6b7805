namespace Structure.FixTools
{
    /// <summary>
    /// Adds the ImportType column to the Article table when it is missing.
    /// </summary>
    public class AddArticleImportTypeColumnFixer : IIssueFixer
    {
        private readonly DBA _dba;

        public AddArticleImportTypeColumnFixer(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            try
            {
                _dba.OpenDBConnection();
                _dba.ExecuteDBNonQuery("ALTER TABLE Article ADD COLUMN `ImportType` INTEGER", null, false);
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
                _dba.OpenDBConnection();
                // TOP 1 is only used to read the column schema.
                return !_dba.ExecuteDBQuery("SELECT TOP 1 * FROM Article", null, false).Columns.Contains("ImportType");
            }
            catch
            {
                // If the schema query fails, no column creation is attempted.
                return false;
            }
            finally
            {
                _dba.CloseDBConnection();
            }
        }
    }
}
