/*
 * Signals a missing language; it carries no extra data, so any detail must go in the message or
 * inner exception.
 */
using System;

namespace Landeno.PlugIns.Models.Exceptions
{
    public class LanguageMissingException : Exception
    {
        public LanguageMissingException()
        {
        }

        public LanguageMissingException(string message)
            : base(message)
        {
        }

        public LanguageMissingException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
