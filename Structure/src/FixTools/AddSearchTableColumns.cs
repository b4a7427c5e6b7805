namespace Structure.FixTools
{
    /// <summary>
    /// Adds the columns of the search table.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class AddSearchTableColumns : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
        }

        public bool UpdateRequired()
        {
            return false;
        }
    }
}
