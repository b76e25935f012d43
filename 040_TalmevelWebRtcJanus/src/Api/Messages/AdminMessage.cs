/*
 * Enums used in message JSON, serialized by StringEnumConverter as member names instead of
 * numbers. Each enum puts Unknown first, so a default value is Unknown. The add_token, list_tokens
 * and remove_token members keep their underscores because the member name is the serialized text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MediaType
    {
        Unknown,
        Audio,
        Video
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum MessageType
    {
        Unknown,
        Ack,
        Attach,
        Create,
        Destroy,
        Detach,
        Detached,
        Error,
        Event,
        Hangup,
        Keepalive,
        Media,
        Message,
        Slowlink,
        Success,
        Trickle,
        Webrtcup,
        add_token,
        list_tokens,
        remove_token
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum JsepTransmissionType
    {
        Unknown,
        Answer,
        Offer
    }
}
