using Talmevel.Data.Public.Models;
using System.Collections.Generic;
using Newtonsoft.Json;
using Talmevel.Data.Public.Attributes;
namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// A container type that represents data returned in a WebRTC ping request response.
    /// </summary>
    public class WebRtcEventsResponse : APIError
    {
        /// <summary>
        /// Gets the list of events from the server to the client.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public List<WebRtcEvent> Events { get; set; }

        /// <summary>
        /// Gets the requested fast rate poll time in milliseconds.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public int PingFastInterval { get; set; }

        /// <summary>
        /// Gets the requested slow rate poll time in milliseconds.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public int PingSlowInterval { get; set; }

        /// <summary>
        /// WebRtcEventsResponse default constructor.
        /// </summary>
        public WebRtcEventsResponse() { }

        /// <summary>
        /// WebRtcEventsResponse constructor.
        /// </summary>
        public WebRtcEventsResponse(int pingFastInterval, int pingSlowInterval, List<WebRtcEvent> events)
        {
            // Both intervals are in milliseconds, while PingInterval on the heartbeat response is
            // in seconds. Nothing checks that the fast interval is shorter than the slow one, or
            // that either is positive.
            PingFastInterval = pingFastInterval;
            PingSlowInterval = pingSlowInterval;
            // The list reference is stored as given, not copied, so later changes by the caller
            // show up in this response. A null list is kept as null.
            Events = events;
        }
    }
}
