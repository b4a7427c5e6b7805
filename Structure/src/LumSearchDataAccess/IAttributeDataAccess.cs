/*
 * Declares saving one article attribute for an article ID, returning a bool.
 */
namespace Structure.LumSearchDataAccess
{
    using Structure.LumSearchDataAccess.DataStructure;

    public interface IAttributeDataAccess
    {
        bool SaveAttributeData(ArticleAttribute attribute, int articleId);
    }
}
