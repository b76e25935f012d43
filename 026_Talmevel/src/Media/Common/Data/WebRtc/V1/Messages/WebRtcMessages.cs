/*
 * WebRTC signalling messages are written with their type as a string, and on reading, JsonSubtypes
 * uses the MessageType property to choose the concrete class registered for that value.
 */
using Newtonsoft.Json;
using JsonSubTypes;

namespace Talmevel.Media.Common.Data.WebRtc.V1.Messages
{
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum MessageType
    {
        Unknown,
        IceCandidate,
        SdpAnswer,
        SdpOffer,
    }

    [JsonConverter(typeof(JsonSubtypes), nameof(MessageType))]
    [JsonSubtypes.KnownSubType(typeof(IceCandidateMessage), MessageType.IceCandidate)]
    [JsonSubtypes.KnownSubType(typeof(SdpOfferMessage), MessageType.SdpOffer)]
    [JsonSubtypes.KnownSubType(typeof(SdpAnswerMessage), MessageType.SdpAnswer)]
    public interface IWebRtcMessage
    {
        MessageType MessageType { get; }
    }
}
