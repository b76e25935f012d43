using System;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An instance of a certain type of message sent from / received by a Janus Gateway.
    /// The class corresponds to the message type
    /// <see href="https://janus.conf.meetecho.com/docs/rest.html">documented here</see>.</summary>
    public class CreateSessionMessage : IJanusMessage
    {
        /// <summary>Type of the API call. Set to a value from
        /// <see cref="MessageType"/>.</summary>
        public MessageType Janus { get; } = MessageType.Create;

        /// <summary>A unique String that will be used to identify the request or response the message
        /// refers to.  Basically in response to some API call the core sends an Events object with the
        /// same transaction; this makes it easier to understand what request a response refers to.</summary>
        public string Transaction;

        /// <summary>A opaque string that is used to present an authorization token to Janus server,
        /// which may be required if Janus is configured with <code>token_auth_enabled = yes</code> in <code>janus.cfg</code>
        /// (refer to <see href="https://janus.conf.meetecho.com/docs/auth.html"/> for more information).</summary>
        public string Token;

        /// <summary>Create a new, empty <see cref="CreateSessionMessage"/> instance.</summary>
        public CreateSessionMessage()
        {
        }

        /// <summary>Create a new <see cref="CreateSessionMessage"/> instance.</summary>
        public CreateSessionMessage(string transaction, string token)
        {
            // The token may be null; because null values are ignored on serialization, the field
            // is then left out of the request.
            this.Transaction = transaction;
            this.Token = token;
        }
    }
}
