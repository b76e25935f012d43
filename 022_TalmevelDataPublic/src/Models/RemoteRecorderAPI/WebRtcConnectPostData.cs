using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// A container type that represents the data sent as a part of a request for a WebRTC connection.
    /// </summary>
    public class WebRtcConnectPostData
    {
        /// <summary>
        /// Gets or sets the type of operation: offer request or join request.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [JsonConverter(typeof(StringEnumConverter))]
        public WebRtcConnectOperationType OperationType { get; set; }

        /// <summary>
        /// A WebRtcConnectPostData default constructor.
        /// </summary>
        public WebRtcConnectPostData() { }

        /// <summary>
        /// A WebRtcConnectPostData constructor to be used when a Remote Recorder wants to join an existing WebRTC connection.
        /// </summary>
        public WebRtcConnectPostData(WebRtcConnectOperationType operationType)
        {
            // The operation type is written as its enum name because of the StringEnumConverter on
            // the property. Renaming an enum member therefore changes the wire value, while
            // reordering members does not.
            OperationType = operationType;
        }

    }
}
