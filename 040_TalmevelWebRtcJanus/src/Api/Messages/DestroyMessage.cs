using System;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An instance of a certain type of message sent from / received by a Janus Gateway.
    /// The class corresponds to the message type
    /// <see href="https://janus.conf.meetecho.com/docs/rest.html">documented here</see>.</summary>
    public class DestroyMessage : MessageBase
    {
        /// <summary>Type of the API call. Set to a value from
        /// <see cref="MessageType"/>.</summary>
        public override MessageType Janus { get; } = MessageType.Destroy;

        /// <summary>Create a new, empty <see cref="DestroyMessage"/> instance.</summary>
        public DestroyMessage()
        {
        }

        /// <summary>Create a new <see cref="DestroyMessage"/> instance.</summary>
        public DestroyMessage(string transaction, string token)
        {
            // A destroy message carries no session ID itself; the session is identified only by
            // the request path.
            this.Transaction = transaction;
            this.Token = token;
        }
    }
}
