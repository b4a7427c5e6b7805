namespace Structure.FixTools
{
    /// <summary>
    /// Creates the attribute entries of the template database.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class CreateAttributeEntries : IIssueFixer
    {
        public CreateAttributeEntries(string pathToTemplateDatabase)
        {
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
        }

        public bool UpdateRequired()
        {
            return false;
        }
    }
}
