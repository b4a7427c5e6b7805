namespace Structure
{
    /// <summary>
    /// Fills the user defined properties of the articles a DBA reads, when
    /// <see cref="ULDEngine.WriteUserDefinedProperties"/> is on.
    /// </summary>
    public class UserPropertyProvider
    {
        public UserPropertyProvider(DBA dba)
        {
        }

        /// <summary>
        /// The writer of the ULD user defined properties is not part of this library, so nothing is added to the article.
        /// </summary>
        public void SetUserProperties(Article article)
        {
        }
    }
}
