/*
 * Signals invalid JSON; like the other exceptions here it only forwards message and inner
 * exception to Exception.
 */
using System;

namespace Landeno.PlugIns.Models.Exceptions
{
    public class JsonInvalidException : Exception
    {
        public JsonInvalidException()
            : base()
        {
        }

        public JsonInvalidException(string message)
            : base(message)
        {
        }

        public JsonInvalidException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
