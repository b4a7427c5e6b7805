/*
 * Attribute holding a RangeValue. Both the constructor and the hiding Data property route through
 * the Value setter. That setter refreshes _data only when Min or Max differs from the previous
 * range, so assigning an equal range leaves _data as it was.
 */
using std = System;
using System.Linq;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class NumericRangeAttributeData : ArticleAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericRangeAttributeData"/> class.
        /// </summary>
        public NumericRangeAttributeData(ArticleAttribute articleAttribute)
        {
            DataState = articleAttribute.DataState;
            // Runs the cast in this class's Data setter, so a source that is not a RangeValue
            // throws InvalidCastException, and a null source skips the assignment.
            Data = articleAttribute.Data;
            this.Value = (RangeValue)this.Data;
            this.Type = AttributeType.Range;
            this.Id = articleAttribute.Id;
            this.ReplicationId = articleAttribute.ReplicationId;
            this.Translations = articleAttribute.Translations;
            this.IsDataMined = articleAttribute.IsDataMined;
            this.DataMinerVersion = articleAttribute.DataMinerVersion;
        }

        private RangeValue _value;

        public RangeValue Value
        {
            get
            {
                return _value;
            }
            set
            {
                // The old range is read through the getter; the change check compares Min and Max,
                // not identity.
                var oldValue = Value;
                _value = value;
                if (oldValue.Min != value.Min || oldValue.Max != value.Max)
                {
                    OnDataChanged("RangeValue");
                    _data = Value;
                }
                // If the new value is not equal to the old value. Raise the PropertyChanged event.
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
                if (value != null)
                {
                    // Unlike the other typed attributes, this setter does not write _data itself.
                    Value = (RangeValue)value;
                }
            }
        }
    }
}
