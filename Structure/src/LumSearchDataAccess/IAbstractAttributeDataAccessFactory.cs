/*
 * Declares a factory that returns an IAttributeDataAccess for a given ArticleAttribute.
 */
namespace Structure.LumSearchDataAccess
{
    using Structure.LumSearchDataAccess.DataStructure;

    public interface IAbstractAttributeDataAccessFactory
    {
        IAttributeDataAccess CreateDataAccess(ArticleAttribute attribute);
    }
}
