using System;
using System.Collections.Generic;

namespace Landeno.Catalogues.Update
{
    /// <summary>How an update run ended.</summary>
    public enum FinishStatus
    {
        Completed,
        Cancelled
    }

    public class FinishEventArgs : EventArgs
    {
        public FinishEventArgs(string message, FinishStatus status)
        {
            Message = message;
            Status = status;
        }

        public string Message { get; }
        public FinishStatus Status { get; }
    }

    /// <summary>An update run stopped by an error.</summary>
    public class AbortEventArgs : EventArgs
    {
        public AbortEventArgs(string message) => Message = message;

        public string Message { get; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string message, object optional)
        {
            Message = message;
            Optional = optional;
        }

        public string Message { get; }

        /// <summary>The exception, where there is one.</summary>
        public object Optional { get; }
    }

    /// <summary>A question to the user; the handler calls Cancel on the manager to say no.</summary>
    public class RequestEventArgs : EventArgs
    {
        public RequestEventArgs(object optional) => Optional = optional;

        /// <summary>What the question is about: the release, or the list of update files.</summary>
        public object Optional { get; }
    }

    public class CatalogueEventArgs : EventArgs
    {
        public CatalogueEventArgs(string message) => Message = message;

        public string Message { get; }
    }

    public class SetupEventArgs : EventArgs
    {
        public SetupEventArgs(string message) => Message = message;

        public string Message { get; }
    }

    public class DownloadUpdateIndexFileCompletedEventArgs : EventArgs
    {
    }

    public class DownloadUpdateFileCompletedEventArgs : EventArgs
    {
    }

    public class ReportRelevantUpdateEventArgs : EventArgs
    {
        public ReportRelevantUpdateEventArgs(IList<CatalogueDatabaseUpdateFileInformation> updates) => Updates = updates;

        /// <summary>The update files newer than the database, oldest first.</summary>
        public IList<CatalogueDatabaseUpdateFileInformation> Updates { get; }
    }
}
