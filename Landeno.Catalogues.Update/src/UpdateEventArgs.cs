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

    /// <summary>An event that tells the user something.</summary>
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(string message) => Message = message;

        public string Message { get; }
    }

    public class FinishEventArgs : MessageEventArgs
    {
        public FinishEventArgs(string message, FinishStatus status) : base(message) => Status = status;

        public FinishStatus Status { get; }
    }

    /// <summary>An update run stopped by an error.</summary>
    public class AbortEventArgs : MessageEventArgs
    {
        public AbortEventArgs(string message) : base(message) { }
    }

    public class ErrorEventArgs : MessageEventArgs
    {
        public ErrorEventArgs(string message, object optional) : base(message) => Optional = optional;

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

    public class CatalogueEventArgs : MessageEventArgs
    {
        public CatalogueEventArgs(string message) : base(message) { }
    }

    public class SetupEventArgs : MessageEventArgs
    {
        public SetupEventArgs(string message) : base(message) { }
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
