using System;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An abstract instance of a certain type of message sent from / received by a Janus Gateway,
    /// which matches the '.../admin' endpoint.</summary>
    public abstract class AdminMessageBase : IJanusMessage
    {
        /// <summary>Type of the API call. Set to one of the concrete message enum values,
        /// such as <see cref="MessageType.Create"/>.</summary>
        public abstract MessageType Janus { get; }

        /// <summary>A unique String that will be used to identify the request or response the message
        /// refers to.  Basically in response to some API call the core sends an Events object with the
        /// same transaction; this makes it easier to understand what request a response refers to.</summary>
        public string Transaction;

        /// <summary>The admin secret configured on the Janus server, required to call the
        /// Admin API.</summary>
        public string AdminSecret;
    }
}
