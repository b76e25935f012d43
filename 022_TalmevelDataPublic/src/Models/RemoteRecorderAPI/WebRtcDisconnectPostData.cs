using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// A container type that represents the data sent as a part of a request for a WebRTC disconnection.
    /// </summary>
    public class WebRtcDisconnectPostData
    {
        /// <summary>
        /// Gets or sets the type of operation.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("OperationType", Description = "The type of operation.")]
        public WebRtcDisconnectOperationType OperationType { get; set; }

        /// <summary>
        /// A WebRtcDisconnectPostData default constructor.
        /// </summary>
        public WebRtcDisconnectPostData() { }

        /// <summary>
        /// A WebRtcDisconnectPostData constructor to be used when logging a leave of an existing WebRTC connection.
        /// </summary>
        public WebRtcDisconnectPostData(WebRtcDisconnectOperationType operationType)
        {
            // This property has no StringEnumConverter, unlike the connect data, so it serializes
            // as the enum's number by default. Reordering or renumbering
            // WebRtcDisconnectOperationType members changes what is sent.
            OperationType = operationType;
        }

    }



}
