/*
 * Exception that carries only a message passed to the base class.
 */
using System;

namespace Structure
{
    public class ReferenceNotFoundException : Exception
    {
        public ReferenceNotFoundException(string message) : base(message)
        {
        }
    }
}
