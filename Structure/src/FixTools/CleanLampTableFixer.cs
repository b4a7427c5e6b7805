namespace Structure.FixTools
{
    /// <summary>
    /// Cleans the lamp table.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class CleanLampTableFixer : IIssueFixer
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
