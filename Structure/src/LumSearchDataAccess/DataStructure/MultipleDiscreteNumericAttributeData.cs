/*
 * Attribute whose value is a list of doubles. Values and the hiding Data property also keep the
 * list in _data, so reading Data through an ArticleAttribute reference returns the same list.
 */
using System;
using std = System;
using System.Collections.Generic;

namespace Structure.LumSearchDataAccess.DataStructure
{
    public class MultipleDiscreteNumericAttributeData : ArticleAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultipleDiscreteNumericAttributeData"/> class.
        /// </summary>
        public MultipleDiscreteNumericAttributeData(ArticleAttribute articleAttribute)
        {
            // Data here is this class's setter. A null source leaves Values null, and a non-null
            // value that is not a List<double> throws InvalidCastException. ParentId, Details,
            // names and keywords are not copied.
            DataState = articleAttribute.DataState;
            Data = articleAttribute.Data;
            this.Type = AttributeType.MultipleNumeric;
            this.Id = articleAttribute.Id;
            this.ReplicationId = articleAttribute.ReplicationId;
            this.Translations = articleAttribute.Translations;
            this.IsDataMined = articleAttribute.IsDataMined;
            this.DataMinerVersion = articleAttribute.DataMinerVersion;
        }

        private List<double> _values;

        public List<double> Values
        {
            get
            {
                return _values;
            }
            set
            {
                // Change is judged by reference: assigning a new list with the same numbers counts
                // as a change, while editing the current list in place does not.
                var oldValue = _values;
                _values = value;

                // If the new value is not equal to the old value. Raise the PropertyChanged event.
                if (!ReferenceEquals(oldValue, value))
                {
                    OnDataChanged("MultipleDiscreteNumericValues");
                }
                _data = value;
            }
        }

        public new object Data
        {
            get
            {
                return Values;
            }
            set
            {
                // A null assignment is ignored, so Values can only be cleared through its own
                // setter.
                if (value != null)
                {
                    Values = (List<double>)value;
                    _data = value;
                }
            }
        }
    }
}
