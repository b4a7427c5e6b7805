using System;
using System.Runtime.Serialization;

namespace Landeno.PhotometryExport.Model.Exceptions
{
    /// <summary>
    /// Exception thrown when bad LEO configuration data is provided, causing an exception to arise.
    /// </summary>
    /// <seealso cref="Exception" />
    public class BadLeoException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BadLeoException"/> class.
        /// </summary>
        public BadLeoException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadLeoException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public BadLeoException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadLeoException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public BadLeoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadLeoException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected BadLeoException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
