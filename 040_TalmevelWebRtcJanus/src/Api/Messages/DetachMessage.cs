using System;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An instance of a certain type of message sent from / received by a Janus Gateway.
    /// The class corresponds to the message type
    /// <see href="https://janus.conf.meetecho.com/docs/rest.html">documented here</see>.</summary>
    public class DetachMessage : MessageBase
    {
        /// <summary>Type of the API call. Set to a value from
        /// <see cref="MessageType"/>.</summary>
        public override MessageType Janus { get; } = MessageType.Detach;

        /// <summary>Create a new, empty <see cref="DetachMessage"/> instance.</summary>
        public DetachMessage()
        {
        }

        /// <summary>Create a new <see cref="DetachMessage"/> instance.</summary>
        public DetachMessage(string transaction, string token)
        {
            // The handle to detach is identified by the request path, not by any field in this
            // message.
            this.Transaction = transaction;
            this.Token = token;
        }
    }
}
