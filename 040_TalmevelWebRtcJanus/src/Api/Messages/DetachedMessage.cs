using System;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An instance of a certain type of message sent from / received by a Janus server.
    /// The class corresponds to the message type
    /// <see href="https://janus.conf.meetecho.com/docs/rest.html#webhookstructure">documented here</see>.</summary>
    public class DetachedMessage : MessageBase
    {
        /// <summary>Type of the API call. Set to a value from
        /// <see cref="MessageType"/>.</summary>
        public override MessageType Janus { get; } = MessageType.Detached;
        /// <summary>
        /// Sender holds the handle ID the notice refers to; as a ulong it becomes 0 when the field
        /// is missing.
        /// </summary>
        public ulong Sender;

        /// <summary>Create a new, empty <see cref="DetachedMessage"/> instance.</summary>
        public DetachedMessage()
        {
        }

        /// <summary>Create a new <see cref="DetachedMessage"/> instance.</summary>
        public DetachedMessage(string transaction)
        {
            // Only the transaction is set here; Sender is filled in from the deserialized reply.
            this.Transaction = transaction;
        }
    }
}
