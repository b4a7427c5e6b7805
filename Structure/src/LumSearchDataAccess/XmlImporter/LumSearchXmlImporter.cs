/*
 * Imports attribute groups into the database at TargetFile, from an XML document read from
 * SourceFile or passed as a string. ImportXml loads the document and calls ReadGroups, which
 * builds one AttributeGroup per ArticleAttributeGroup element and fills it through ReadAttributes,
 * ReadAttributeDetails and ReadTranslations. GetAttributeType picks each attribute's type from its
 * element name. All groups are read into memory first, then handed in one call to
 * LumsearchDataAccess.SaveAttributeGroups inside SaveGroups. The private readers rely on the
 * _document and _dba fields set by the current ImportXml call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Structure.LumSearchDataAccess.DataStructure;

namespace Structure.LumSearchDataAccess.XmlImporter
{
    public class LumSearchXmlImporter
    {
        private DBA _dba;
        private XmlDocument _document;

        public string SourceFile { get; set; }
        public string TargetFile { get; set; }
        
        public void ImportXml()
        {
            // Both files must already exist; the importer only writes into an existing target
            // database.
            if (!System.IO.File.Exists(SourceFile))
            {
                throw new System.IO.FileNotFoundException("Source file not found");
            }
            if (!System.IO.File.Exists(TargetFile))
            {
                throw new System.IO.FileNotFoundException("Target file not found");
            }
            // Only constructed here; SaveGroups opens and closes the connection after all the XML
            // has been read.
            _dba = new DBA(TargetFile);
            _document = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the XML are not fetched
            // while loading.
            _document.XmlResolver = null;
            _document.Load(SourceFile);
            var groups = ReadGroups();
            SaveGroups(groups);
        }

        public void ImportXml(string xmlContent)
        {
            if (!System.IO.File.Exists(TargetFile))
            {
                throw new System.IO.FileNotFoundException("Target file not found");
            }
            _dba = new DBA(TargetFile);
            _document = new XmlDocument();
            _document.XmlResolver = null;
            // Parsing happens on assignment, so malformed XML throws XmlException before the
            // database is touched.
            _document.InnerXml = xmlContent;
            var groups = ReadGroups();
            SaveGroups(groups);
        }

        private List<AttributeGroup> ReadGroups()
        {
            // InnerText joins only text content, so a document made purely of elements and XML
            // attributes also counts as empty. Null is then handed to SaveGroups.
            if (String.IsNullOrEmpty(_document.InnerText))
            {
                return null;
            }
            //Groups
            List<AttributeGroup> groups = new List<AttributeGroup>();
            // Finds group elements at any depth, in document order.
            var groupNodes = _document.GetElementsByTagName("ArticleAttributeGroup");
            foreach (XmlNode groupNode in groupNodes)
            {
                AttributeGroup group = new AttributeGroup();
                foreach (var attribute in groupNode.Attributes)
                {
                    var xmlAttribute = (XmlAttribute)attribute;
                    if (xmlAttribute.Name == "Id")
                    {
                        // A missing Id leaves 0; a non-numeric one throws FormatException.
                        group.Id = System.Convert.ToInt32(xmlAttribute.InnerText);
                    }
                    if (xmlAttribute.Name == "ReplicationId")
                    {
                        group.ReplicationId = xmlAttribute.InnerText;
                    }
                }
                foreach (XmlNode childNode in groupNode.ChildNodes)
                {
                    // Only direct children are checked; if InternalName repeats, the last one
                    // wins.
                    if (childNode.Name == "InternalName")
                    {
                        group.GroupDisplayName = childNode.InnerText;
                    }
                }
                
                // Attributes are matched by this numeric Id. A group with Id 4 collects every
                // attribute whose AttributeGroupId is 4, and a group without an Id (0) collects
                // those lacking AttributeGroupId.
                group.Attributes = ReadAttributes(group.Id);
                group.Translations = ReadTranslations(groupNode);
                groups.Add(group);
                
            }
            return groups;
        }
        
        private List<ArticleAttribute> ReadAttributes(int groupId)
        {
            //Attributes
            List<ArticleAttribute> attributeList = new List<LumSearchDataAccess.DataStructure.ArticleAttribute>();
            // Only the first ArticleAttributes element is read, and it is rescanned for every
            // group. If none exists, the indexer yields null and the next line throws
            // NullReferenceException.
            var attributeNodes = _document.GetElementsByTagName("ArticleAttributes")[0];
            // Every child node is treated as an attribute. A non-element child such as a comment
            // has null Attributes and makes the loop below throw.
            foreach (XmlNode attributeNode in attributeNodes.ChildNodes)
            {
                ArticleAttribute attribute = new ArticleAttribute();
                attribute.Type = GetAttributeType(attributeNode);
                // Starts empty so top-level attributes without a Details element still have a
                // non-null list.
                attribute.Details = new List<ArticleAttribute>();
                int packageId = 0;
                foreach (var propertyNode in attributeNode.Attributes)
                {
                    var xmlProperty = (XmlAttribute)propertyNode;
                    switch (xmlProperty.Name)
                    {
                        case "Id":
                            attribute.Id = System.Convert.ToInt32(xmlProperty.InnerText);
                            break;
                        case "ReplicationId":
                            attribute.ReplicationId = xmlProperty.InnerText;
                            break;
                        default:
                            break;
                    }
                }
                // Child elements are read after the XML attributes, so attribute.Id is already set
                // when Details passes it on as the parent id.
                foreach (XmlNode childNode in attributeNode.ChildNodes)
                {
                    switch (childNode.Name)
                    {
                        case "AttributeGroupId":
                            packageId = System.Convert.ToInt32(childNode.InnerText);
                            break;
                        case "InternalName":
                            attribute.LocalizedDisplayName = childNode.InnerText;
                            break;
                        case "Details":
                            attribute.Details = ReadAttributeDetails(attribute.Id, childNode);
                            break;
                        case "DataMiningKeywords":
                            attribute.DataMiningKeywords = childNode.InnerText;
                            break;
                        default:
                            break;
                    }
                }
                // Attributes belonging to other groups are dropped here and picked up when their
                // own group is read. An attribute whose AttributeGroupId matches no group is never
                // imported.
                if (packageId == groupId)
                {
                    attribute.ParentId = 0;
                    attribute.Translations = ReadTranslations(attributeNode);
                    attributeList.Add(attribute);
                }
                
            }
            return attributeList;
        }
        
        private List<ArticleAttribute> ReadAttributeDetails(int parentId, XmlNode parentNode)
        {
            List<ArticleAttribute> attributeDetailList = new List<ArticleAttribute>();
            // Each child of Details becomes one detail attribute. Nested Details are not read, so
            // a detail's own Details stays null.
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                ArticleAttribute attribute = new ArticleAttribute();
                attribute.Type = GetAttributeType(node);
                foreach (var propertyNode in node.Attributes)
                {
                    var xmlProperty = (XmlAttribute)propertyNode;
                    switch (xmlProperty.Name)
                    {
                        case "Id":
                            attribute.Id = System.Convert.ToInt32(xmlProperty.InnerText);
                            break;
                        case "ReplicationId":
                            attribute.ReplicationId = xmlProperty.InnerText;
                            break;
                        default:
                            break;
                    }
                }
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    switch (childNode.Name)
                    {
                        case "InternalName":
                            attribute.LocalizedDisplayName = childNode.InnerText;
                            break;
                        case "DataMiningKeywords":
                            attribute.DataMiningKeywords = childNode.InnerText;
                            break;
                        default:
                            break;
                    }
                }
                attribute.ParentId = parentId;
                attribute.Translations = ReadTranslations(node);
                attributeDetailList.Add(attribute);
            }
            return attributeDetailList;
        }

        /// <summary>
        /// Collects one pair per child of every direct LocalizedNames child, running Locale through
        /// IsoToLangId and keeping Text as is. Locale "de" with Text "Farbe" gives (1031, "Farbe"),
        /// and Locale "fr" gives key 0. A missing Locale or Text leaves an empty string, so the key
        /// becomes 0 or the text is empty.
        /// </summary>
        private List<KeyValuePair<int, string>> ReadTranslations(XmlNode parentNode)
        {
            var translations = new List<KeyValuePair<int,string>>();
            //Translations
            foreach (XmlNode childNode in parentNode.ChildNodes)
            {
                if (childNode.Name != "LocalizedNames") continue;
                foreach (XmlNode localizedNameNode in childNode.ChildNodes)
                {
                    string locale = string.Empty;
                    string translation = string.Empty;
                    foreach (XmlNode propertyNode in localizedNameNode.ChildNodes)
                    {
                        switch (propertyNode.Name)
                        {
                            case "Locale":
                                locale = propertyNode.InnerText;
                                break;
                            case "Text":
                                translation = propertyNode.InnerText;
                                break;
                            default:
                                break;
                        }
                    }
                    int languageId = LangIdConverter.IsoToLangId(locale);
                    KeyValuePair<int, string> translationKeyValuePair = new KeyValuePair<int, string>(languageId, translation);
                    translations.Add(translationKeyValuePair);
                }
            }
            return translations;
        }

        /// <summary>
        /// CloseDBConnection runs in finally, so it is called even when opening or saving throws;
        /// the exception still reaches the caller of ImportXml.
        /// </summary>
        private void SaveGroups(List<AttributeGroup> groups)
        {
            try
            {
                _dba.OpenDBConnection();
                _dba.LumsearchDataAccess.SaveAttributeGroups(groups);
            }
            finally
            {
                _dba.CloseDBConnection();
            }
        }

        /// <summary>
        /// Maps element names to types: textual gives String and tagging gives Tagged. Numeric is
        /// decided by its RangeBehaviour child: Range gives Range, MultipleDiscrete gives
        /// MultipleNumeric, and any other or missing value gives Numeric. Any unlisted element name
        /// also yields Tagged.
        /// </summary>
        private AttributeType GetAttributeType(XmlNode attributeXmlNode)
        {
            var type = attributeXmlNode.Name;
            switch (type)
            {
                case "TextualArticleAttribute":
                    return AttributeType.String;
                case "TaggingArticleAttribute":
                    return AttributeType.Tagged;
                case "NumericArticleAttribute":
                    foreach (XmlNode childNode in attributeXmlNode.ChildNodes)
                    {
                        // Scanning continues past a RangeBehaviour with an unrecognised value, so
                        // a later matching one still decides the type.
                        if(childNode.Name != "RangeBehaviour") continue;
                        switch (childNode.InnerText)
                        {
                            case "Range":
                                return AttributeType.Range;
                            case "MultipleDiscrete":
                                return AttributeType.MultipleNumeric;
                        }
                    }
                    break;
                default:
                    return AttributeType.Tagged;
            }
            return AttributeType.Numeric;
        }
    }
}
