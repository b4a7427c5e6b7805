/*
 * Exception type for a configuration field that is absent; it adds no members and only forwards
 * each constructor to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Landeno.PlugIns.Models.Exceptions
{
    public class ConfigurationFieldMissingException : Exception
    {
        public ConfigurationFieldMissingException()
        {
        }

        public ConfigurationFieldMissingException(string message)
            : base(message)
        {
        }

        public ConfigurationFieldMissingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor for rebuilding the exception from SerializationInfo; the other
        /// three exception types here have none.
        /// </summary>
        protected ConfigurationFieldMissingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
