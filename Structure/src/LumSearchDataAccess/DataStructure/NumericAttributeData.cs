/*
 * Attribute holding one double. The hiding Data setter converts any non-null input to double and
 * stores it in Value, then keeps the original object in _data. So an ArticleAttribute-typed read
 * of Data can return the string "2.5" while this class's Data returns 2.5.
 */
using System;
using std = System;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class NumericAttributeData : ArticleAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericAttributeData"/> class.
        /// </summary>
        public NumericAttributeData(ArticleAttribute articleAttribute)
        {
            DataState = articleAttribute.DataState;
            // Goes through the converting setter below; a null source leaves Value at 0.
            Data = articleAttribute.Data;
            this.Type = AttributeType.Numeric;
            this.Id = articleAttribute.Id;
            this.ReplicationId = articleAttribute.ReplicationId;
            this.Translations = articleAttribute.Translations;
            this.IsDataMined = articleAttribute.IsDataMined;
            this.DataMinerVersion = articleAttribute.DataMinerVersion;
        }

        private double _value;

        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // The != comparison on doubles means that assigning NaN over NaN counts as a
                // change.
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
                if (value != null)
                {
                    Value = std.Convert.ToDouble(value);
                    _data = value;
                }
            }
        }
    }
}
