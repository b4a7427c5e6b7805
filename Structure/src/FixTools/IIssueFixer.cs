namespace Structure.FixTools
{
    /// <summary>
    /// Interface to be used to fix certain issues after copy the new product database file.
    /// </summary>
    public interface IIssueFixer
    {
        /// <summary>
        /// Fix an issue.
        /// </summary>
        void FixIssue(string pathToDatabaseToUpdate);

        /// <summary>
        /// Implementations base this on the previous database version or on the database's own
        /// schema.
        /// </summary>
        bool UpdateRequired();
    }
}
