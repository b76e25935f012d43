/*
 * Root type for every message. Newtonsoft reads the Janus property and uses it to pick the
 * concrete class.
 */
using JsonSubTypes;
using Newtonsoft.Json;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>
    /// JsonSubtypes reads the "Janus" property of the incoming JSON and builds the class registered
    /// for that value. For example, a Janus value of Ack gives an AckMessage and Trickle gives a
    /// TrickleMessage. A value with no entry below has no registered subtype, so adding a message
    /// class means adding a line here as well as a MessageType member.
    /// </summary>
    [JsonConverter(typeof(JsonSubtypes), "Janus")]
    [JsonSubtypes.KnownSubType(typeof(AckMessage), MessageType.Ack)]
    [JsonSubtypes.KnownSubType(typeof(AttachSessionToPluginMessage), MessageType.Attach)]
    [JsonSubtypes.KnownSubType(typeof(CreateSessionMessage), MessageType.Create)]
    [JsonSubtypes.KnownSubType(typeof(DestroyMessage), MessageType.Destroy)]
    [JsonSubtypes.KnownSubType(typeof(DetachMessage), MessageType.Detach)]
    [JsonSubtypes.KnownSubType(typeof(DetachedMessage), MessageType.Detached)]
    [JsonSubtypes.KnownSubType(typeof(ErrorMessage), MessageType.Error)]
    [JsonSubtypes.KnownSubType(typeof(EventMessage), MessageType.Event)]
    [JsonSubtypes.KnownSubType(typeof(HangupMessage), MessageType.Hangup)]
    [JsonSubtypes.KnownSubType(typeof(KeepAliveMessage), MessageType.Keepalive)]
    [JsonSubtypes.KnownSubType(typeof(MediaMessage), MessageType.Media)]
    [JsonSubtypes.KnownSubType(typeof(CustomMessage), MessageType.Message)]
    [JsonSubtypes.KnownSubType(typeof(SlowlinkMessage), MessageType.Slowlink)]
    [JsonSubtypes.KnownSubType(typeof(SuccessMessage), MessageType.Success)]
    [JsonSubtypes.KnownSubType(typeof(TrickleMessage), MessageType.Trickle)]
    [JsonSubtypes.KnownSubType(typeof(WebrtcupMessage), MessageType.Webrtcup)]
    [JsonSubtypes.KnownSubType(typeof(AddTokenMessage), MessageType.add_token)]
    [JsonSubtypes.KnownSubType(typeof(ListTokensMessage), MessageType.list_tokens)]
    public interface IJanusMessage
    {
        /// <summary>
        /// Each implementation returns a fixed constant, which is the discriminator used above.
        /// </summary>
        MessageType Janus { get; }
    }
}
