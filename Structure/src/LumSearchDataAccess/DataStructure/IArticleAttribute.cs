namespace Structure.LumSearchDataAccess.DataStructure
{
    /// <summary>A LumSearch attribute of an article.</summary>
    public interface IArticleAttribute
    {
    }
}
