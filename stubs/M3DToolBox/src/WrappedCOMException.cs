// Stand-in for the 3D toolbox's legacy COM exception: a COMException carrying a message and the inner exception.
using System;
using System.Runtime.InteropServices;

namespace M3DToolBoxLegacy.Impl.Exceptions
{
    public class WrappedCOMException : COMException
    {
        public WrappedCOMException(string message) : base(message)
        {
        }

        public WrappedCOMException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
