/*
 * Attribute holding a string. Value compares old and new text by content and always mirrors the
 * text into _data. The hiding Data property ignores null and casts anything else to string.
 */
using System;
using std = System;

namespace Structure.LumSearchDataAccess.DataStructure
{
  public class TextualAttributeData:ArticleAttribute
  {
      /// <summary>
      /// Initializes a new instance of the <see cref="TextualAttributeData"/> class.
      /// </summary>
      public TextualAttributeData(ArticleAttribute articleAttribute)
      {
          DataState = articleAttribute.DataState;
          // Uses this class's Data setter, so a null source leaves Value null and a non-string
          // source throws InvalidCastException.
          Data = articleAttribute.Data;
          this.Type = AttributeType.String;
          this.Id = articleAttribute.Id;
          this.ReplicationId = articleAttribute.ReplicationId;
          this.Translations = articleAttribute.Translations;
          this.IsDataMined = articleAttribute.IsDataMined;
          this.DataMinerVersion = articleAttribute.DataMinerVersion;
      }

      private string _value;

      public string Value
      {
          get
          {
              return _value;
          }
          set
          {
              // String != compares content, so assigning an equal but separate string is not
              // treated as a change.
              var oldValue = _value;
              _value = value;

              // If the new value is not equal to the old value. Raise the PropertyChanged event.
              if (oldValue != value)
              {
                  OnDataChanged("NumericValue");
              }
              _data = value;
          }
      }

      public new object Data
      {
          get
          {
              return Value;
          }
          set
          {
              // Null is ignored here, though Value can still be set to null directly.
              if(value==null)return;
              Value = (string)value;
              _data = value;
          }
      }
  }
}
