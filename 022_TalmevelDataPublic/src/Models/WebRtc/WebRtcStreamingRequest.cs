namespace Talmevel.Data.Public.Models.WebRtc
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// A  request from a service which results in the generation
    /// of a local description for webRTC.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WebRtcStreamingRequest
    {
        /// <summary> Default Value</summary>
        Invalid = 0,

        /// <summary> Start or join a conference</summary>
        StartOrJoinConference = 1,

        /// <summary> Setup live relay </summary>
        SetupLiveRelay = 2,

        /// <summary> Start live relay </summary>
        StartLiveRelay = 3
    }
}
