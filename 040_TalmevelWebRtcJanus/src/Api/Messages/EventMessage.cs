using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An instance of a certain type of message sent from / received by a Janus server.
    /// The class corresponds to the message type
    /// <see href="https://janus.conf.meetecho.com/docs/rest.html">documented here</see>.</summary>
    public class EventMessage : MessageBase
    {
        /// <summary>Type of the API call. Set to a value from
        /// <see cref="MessageType"/>.</summary>
        public override MessageType Janus { get; } = MessageType.Event;

        /// <summary>An event object that may be received from the server in response to a
        /// specific request, or in case of asynchronous events happening.
        /// For instance, a media session setup though VideoRoom leads to an asynchronous
        /// "setup" event that is attached to this.</summary>
        public JsepData Jsep;

        /// <summary>
        /// Plugindata maps to the "plugindata" field, because snake casing of this single-word name
        /// adds no underscore.
        /// </summary>
        public PluginData Plugindata;

        /// <summary>
        /// Sender is the ID of the handle that produced the event, and it is 0 when absent.
        /// </summary>
        public ulong Sender;
    }
}
