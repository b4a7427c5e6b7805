using std = System;

namespace Structure.LumSearchDataAccess.DataStructure
{
     public class TaggedAttributeData:ArticleAttribute
     {
         private bool _isTagged;

         /// <summary>
         /// Initializes a new instance of the <see cref="TaggedAttributeData"/> class.
         /// </summary>
         public TaggedAttributeData(ArticleAttribute articleAttribute)
         {
             // Runs this class's Data setter: the source value must be a boxed bool or null.
             DataState = articleAttribute.DataState;
             Data = articleAttribute.Data;
             this.Type = AttributeType.Tagged;
             this.Id = articleAttribute.Id;
             this.ReplicationId = articleAttribute.ReplicationId;
             this.Translations = articleAttribute.Translations;
             this.IsDataMined = articleAttribute.IsDataMined;
             this.DataMinerVersion = articleAttribute.DataMinerVersion;
         }

         /// <summary>
         /// True: article has this attribute, false: attribute not set
         /// </summary>
         public bool IsTagged
         {
             get
             {
                 return _isTagged;
             }
             set
             {
                 var oldValue = _isTagged;
                 _isTagged = value;

                 // If the new value is not equal to the old value. Raise the PropertyChanged event.
                 if (oldValue != value)
                 {
                     OnDataChanged("IsTagged");
                 }
                 // _data is set on every assignment, changed or not.
                 _data = value;
             }
         }

         public new object Data
         {
             get
             {
                 return IsTagged;
             }
             set
             {
                 // Unboxing needs an exact bool; a boxed int or a string such as "true" throws
                 // InvalidCastException. Null is ignored.
                 if (value != null)
                 {
                     IsTagged = (bool)value;
                     _data = value;
                 }
             }
         }
     }
}
