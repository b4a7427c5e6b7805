/*
 * Plain data holder for one attribute group as built by LumSearchXmlImporter: its ids, internal
 * name, top-level attributes and language-id translations.
 */
using System.Collections.Generic;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class AttributeGroup
    {
        public int Id { get; set; }
        public string ReplicationId { get; set; }
        public string GroupDisplayName { get; set; }
        public List<ArticleAttribute> Attributes { get; set; }
        public List<KeyValuePair<int, string>> Translations { get; set; }
    }
}
