// Stand-in for DcfCommunication, the messaging with the running design application. No design application runs
// here: the framework has no clients and no message gets a reply.
using System;
using System.Collections.Generic;
using DcfCommunication.Abstracts;

namespace DcfCommunication
{
    public class DcfFramework : IDcfFramework
    {
        private static IDcfFramework _defaultInstance;
        public static IDcfFramework DefaultInstance => _defaultInstance ?? (_defaultInstance = new DcfFramework());

        /// <summary>No design application is connected.</summary>
        public int[] GetRalnerenClientIds() => new int[0];

        public IWrappedMessage CreateMessageForManufValidRequest(string manufacturer) => new WrappedMessage();

        public IWrappedMessage CreateMessageForManufFeatureRequest(string manufacturer) => new WrappedMessage();

        /// <summary>Nobody answers, so the reply is never accepted.</summary>
        public bool SendMessageWithReply(IWrappedMessage message, Func<IWrappedMessage, bool> isReplyAccepted) => false;

        public void Dispose()
        {
        }

        private sealed class WrappedMessage : IWrappedMessage
        {
            public bool TryGetPart(string name, out IWrappedMessagePart part)
            {
                part = null;
                return false;
            }

            public IEnumerable<IWrappedMessagePart> GetParts(string name) => new IWrappedMessagePart[0];
        }
    }
}

namespace DcfCommunication.Abstracts
{
    public interface IDcfFramework : IDisposable
    {
        int[] GetRalnerenClientIds();
        IWrappedMessage CreateMessageForManufValidRequest(string manufacturer);
        IWrappedMessage CreateMessageForManufFeatureRequest(string manufacturer);
        bool SendMessageWithReply(IWrappedMessage message, Func<IWrappedMessage, bool> isReplyAccepted);
    }

    public interface IWrappedMessage
    {
        bool TryGetPart(string name, out IWrappedMessagePart part);
        IEnumerable<IWrappedMessagePart> GetParts(string name);
    }

    public interface IWrappedMessagePart
    {
        bool TryGetString(out string content);
        bool TryGetBoolPart(string name, out bool value);
        IEnumerable<string> GetStrings(string name);
    }
}
