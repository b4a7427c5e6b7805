namespace Structure.FixTools
{
    /// <summary>
    /// Fixes the controllability design criteria.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class DcControllabilityFixer : IIssueFixer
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
