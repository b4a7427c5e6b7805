using System;

namespace Structure
{
    /// <summary>
    /// An error collected instead of thrown: the exception, if any, and a message.
    /// </summary>
    public class ErrorItem
    {
        public ErrorItem(Exception exception, string message)
        {
            Exception = exception;
            Message = message;
        }

        public Exception Exception { get; }

        public string Message { get; }
    }
}
