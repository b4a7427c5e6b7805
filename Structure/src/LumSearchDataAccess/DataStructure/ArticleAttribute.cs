/*
 * Base attribute model shared by the typed attribute classes: identity, type, display name,
 * translations, nested details and an untyped Data value. Data reads and writes the protected
 * _data field. Subclasses hide Data with their own typed property and write _data in their
 * setters, so the value is also visible through an ArticleAttribute reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using std = System;
using System.Security.Cryptography;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class ArticleAttribute : INotifyPropertyChanged, IArticleAttribute
    {
        #region Property
        public string DataMiningKeywords { get; set; }
        public bool IsDataMined { get; set; }
        public int DataMinerVersion { get; set; }
        
        public AttributeType Type { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// A field, not a property. The XML importer sets it to 0 for top-level attributes and to
        /// the parent attribute's Id for details.
        /// </summary>
        public int ParentId;
        public string ReplicationId { get; set; }
        public string LocalizedDisplayName { get; set; }
        public DataState DataState { get; set; }
        public List<ArticleAttribute> Details { get; set; }
        
        /// <summary>
        /// Weird format: int = LanguageId; string = translation
        /// </summary>
        public List<KeyValuePair<int, string>> Translations { get; set; }
        
        /// <summary>
        /// Code that holds a subclass through an ArticleAttribute reference reads this field via
        /// Data, not the subclass's typed property.
        /// </summary>
        protected object _data = default(object);
        public object Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
        #endregion

        #region Methods
        protected void OnDataChanged(string propertyName)
        {
        }
        #endregion

        #region PropertyChanged Logic
        /// <summary>
        /// Raised when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Does nothing when no handler is subscribed.
            PropertyChanged?.Invoke(this, e);
        }
        #endregion
    }
}
