/*
 * Named list of attributes with a fixed Id and a Saved flag. Replacing Name or Attributes clears
 * Saved, but editing the list returned by Attributes does not, and nothing in this class sets
 * Saved to true.
 */
using System.Collections.Generic;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class AttributeTemplate
    {
        private List<ArticleAttribute> _attributes;
        private string _name;

        public AttributeTemplate(int id)
        {
            Id = id;
            _attributes = new List<ArticleAttribute>();
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; Saved = false; }
        }

        public List<ArticleAttribute> Attributes
        {
            get { return _attributes; }
            set { _attributes = value; Saved = false; }
        }

        public bool Saved { get; set; }

        public int Id { get; private set; }
    }
}
