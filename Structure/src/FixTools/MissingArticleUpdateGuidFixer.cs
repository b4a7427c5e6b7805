namespace Structure.FixTools
{
    /// <summary>
    /// Adds the missing LUM file update thread guid to the database.
    /// </summary>
    internal class MissingArticleUpdateGuidFixer : IIssueFixer
    {
        private DBA _dba;

        /// <summary>
        /// Runs on every open because UpdateRequired always returns true. The finally block closes
        /// the connection even when setting the GUIDs throws.
        /// </summary>
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);
            try
            {
                // add missing guids using information from pdf files within articles folder
                _dba.OpenDBConnection();
                _dba.SetMissingArticleUpdateGuids();
            }
            finally
            {
                _dba.CloseDBConnection();
            }
        }

        public bool UpdateRequired()
        {
            return true;
        }
    }
}
