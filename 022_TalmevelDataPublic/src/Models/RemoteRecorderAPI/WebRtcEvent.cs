using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// A container type that represents a WebRTC event.
    /// </summary>
    public class WebRtcEvent
    {
        /// <summary>
        /// Gets or sets the type of event from Server to Remote Recorder.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [JsonConverter(typeof(StringEnumConverter))]
        public WebRtcEventType EventType { get; set; }

        /// <summary>
        /// Gets or sets the event payload item, typically a string of serialized JSON.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Payload { get; set; }

        /// <summary>
        /// A WebRtcEvent default constructor.
        /// </summary>
        public WebRtcEvent() { }

        /// <summary>
        /// A WebRtcEvent constructor with the event type and payload specified.
        /// </summary>
        public WebRtcEvent(WebRtcEventType eventType, string payload)
        {
            // The payload is kept as an opaque string and is not parsed or validated here. When it
            // carries JSON, that JSON ends up double-encoded inside the outer event. EventType
            // goes out as its enum name.
            EventType = eventType;
            Payload = payload;
        }
    }
}
