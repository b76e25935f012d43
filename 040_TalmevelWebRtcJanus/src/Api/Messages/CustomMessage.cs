using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An instance of a certain type of message sent from / received by a Janus Gateway.
    /// The class corresponds to the message type
    /// <see href="https://janus.conf.meetecho.com/docs/rest.html">documented here</see>.</summary>
    /// <remarks>See this class's <code>Body</code> property for the semantics.</remarks>
    public class CustomMessage : MessageBase
    {
        /// <summary>Type of the API call. Set to a value from
        /// <see cref="MessageType"/>.</summary>
        public override MessageType Janus { get; } = MessageType.Message;

        /// <summary>Create a new <see cref="CustomMessage"/> instance, which is an authentication
        /// message to be used for tokenized authentication.</summary>
        public CustomMessage(string token)
        {
            // This constructor sets only the token; the caller has to fill in the transaction, IDs
            // and Body before the message is sent.
            this.Token = token;
        }

        /// <summary>Create a new <see cref="CustomMessage"/> instance.</summary>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "make this method consistent with others for better code readability")]
        public CustomMessage(string transaction, string token, ulong? sessionId, ulong? handleId, JObject body)
        {
            // Session and handle IDs are nullable, so when they are null and nulls are ignored on
            // serialization, those fields are left out.
            this.Transaction = transaction;
            this.Token = token;
            this.SessionId = sessionId;
            this.HandleId = handleId;
            // The body object is stored by reference, so the callers in JanusApiClient fill it in
            // after construction.
            this.Body = body;
        }

        /// <summary>
        /// <para>This is a free-form JSON text.  It is up to the specific plugin to define what can be
        /// put in the message body. For example, the plugin may define a set of commands that can be used
        /// to control it; in such a case, an example of such a request could be:</para>
        /// <para><code>{
/// 		janus : "message",
/// 		body : { 
/// 			request: "join",
/// 			room: 1234,
/// 			ptype: "publisher"
/// 		}
/// }</code></para>
        /// </summary>
        /// <remarks>
        /// <para>Indeed, the only constant across all plugins is the <code>request</code> property,
        /// that MUST be present and MUST specify the name of the requested operation to accomplish.</para>
        ///
        /// <para>Please note the exact semantics of the properties mentioned here depend in turn on the plugin.
        /// Refer to each plugin individually to see how the API can be used.</para>
        /// <para>More information about how plugins work is available on their Programming guide.</para>
        /// </remarks>
        public JObject Body;

        /// <summary>May be set to a <see cref="JsepData"/> object, mainly when the plugin
        /// logic in place dictates so.</summary>
        /// <remarks>
        /// <para>In fact, the attached plugin may need a negotiation logic behind the scenes,
        /// and set the proper SDP attributes: in that case, when a plugin receives the message of
        /// the previous example, it may respond not by sending back to the application only the
        /// event related to the join operation, but also an SDP related to that event. The SDP may be set
        /// by the plugin as a JSON object, though it may also be set as a plain string (e.g., on WebSockets)
        /// if it's easier for the developer to manage that way:</para>
        ///
        /// <para>When a <code>message</code> includes an SDP, it will get relayed to the plugin automatically.
        /// The responses by the plugin may be accompanied by SDPs too, as explained before. In such cases,
        /// Janus will handle the SDP on the plugin's behalf, and relay it to the application as well.
        /// Since all RTP/RTCP related traffic will be handled by Janus core, and outside of
        /// the control of plugins, the plugins won't even need to bother about parsing or messing with
        /// the SDP itself: they'll just have to worry about the application/media logic,
        /// rather than negotiating and creating the required media PeerConnections.</para>
        /// </remarks>
        public JsepData Jsep;
    }
}
