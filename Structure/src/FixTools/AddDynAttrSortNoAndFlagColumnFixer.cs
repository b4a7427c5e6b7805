namespace Structure.FixTools
{
    /// <summary>
    /// Adds the SortNo and Flag columns of the dynamic attributes.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class AddDynAttrSortNoAndFlagColumnFixer : IIssueFixer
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
