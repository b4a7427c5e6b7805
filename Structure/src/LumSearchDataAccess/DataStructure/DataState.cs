namespace Structure.LumSearchDataAccess.DataStructure
{
    /// <summary>
    /// State of an attribute's value of an article.
    /// </summary>
    public enum DataState
    {
        Empty = 0,
        Unchanged = 1,
        ConfirmedChange = 2
    }
}
