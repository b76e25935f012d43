using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An instance of a certain type of message sent from / received by a Janus server.
    /// The class corresponds to the message type
    /// <see href="https://janus.conf.meetecho.com/docs/rest.html">documented here</see>.</summary>
    public class AttachSessionToPluginMessage : MessageBase
    {
        /// <summary>Type of the API call. Set to a value from
        /// <see cref="MessageType"/>.</summary>
        public override MessageType Janus { get; } = MessageType.Attach;

        /// <summary>Name of the plugin to attach to.</summary>
        public string Plugin;

        /// <summary>Create a new, empty <see cref="AttachSessionToPluginMessage"/> instance.</summary>
        public AttachSessionToPluginMessage()
        {
        }

        /// <summary>Create a new <see cref="AttachSessionToPluginMessage"/> instance.</summary>
        public AttachSessionToPluginMessage(string transaction, string token, ulong sessionId, string plugin)
        {
            // The session ID is written into the message as well, although JanusApiClient also
            // puts it in the request path.
            this.Transaction = transaction;
            this.Token = token;
            this.SessionId = sessionId;
            // The plugin name must be non-blank; JanusApiClient checks this before building the
            // message.
            this.Plugin = plugin;
        }
    }
}
