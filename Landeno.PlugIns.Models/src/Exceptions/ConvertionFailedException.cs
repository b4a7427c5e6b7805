/*
 * Signals a failed conversion; a plain Exception subclass whose three constructors pass message
 * and inner exception straight to the base.
 */
using System;

namespace Landeno.PlugIns.Models.Exceptions
{
    public class ConvertionFailedException : Exception
    {
        public ConvertionFailedException()
            : base()
        {

        }

        public ConvertionFailedException(string message)
            : base(message)
        {

        }

        public ConvertionFailedException(string message, Exception inner)
            : base(message, inner)
        {

        }
    }
}
