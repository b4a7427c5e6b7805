namespace Structure.FixTools
{
    /// <summary>
    /// Deletes the LUMsearch mounting type attributes, which the mounting types replace.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class DeleteLsMountingTypeAttributes : IIssueFixer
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
