/*
 * Implements IAttributeDataAccess without saving: every SaveAttributeData call throws
 * NotSupportedException, whatever its arguments.
 */
using System;
using Structure.LumSearchDataAccess.DataStructure;

namespace Structure.LumSearchDataAccess
{
    public class TaggedAttributeDataAccessDxb : IAttributeDataAccess
    {
        public bool SaveAttributeData(ArticleAttribute attribute, int articleId)
        {
            throw new NotSupportedException();
        }
    }
}
