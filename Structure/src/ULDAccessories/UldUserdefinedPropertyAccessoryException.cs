/*
 * Exception raised by ULDLeo.Merge when two records hold different non-zero photometry ids.
 */
using System;
using System.Runtime.Serialization;

namespace Structure.ULDAccessories
{
    public class UldUserdefinedPropertyAccessoryException : Exception
    {
        public UldUserdefinedPropertyAccessoryException() { }
        public UldUserdefinedPropertyAccessoryException(string message) : base(message) { }
        public UldUserdefinedPropertyAccessoryException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Protected constructor that the serialization runtime uses to rebuild the exception from
        /// SerializationInfo.
        /// </summary>
        protected UldUserdefinedPropertyAccessoryException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
