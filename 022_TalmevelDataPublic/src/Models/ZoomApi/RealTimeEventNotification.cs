/*
 * Wraps a real-time event's name and payload. eventProcessedTime is nullable and, unlike the other
 * names, camelCase.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class RealTimeEventNotification
    {
        [JsonProperty(PropertyName = "event")]
        public string Event { get; set; }

        [JsonProperty(PropertyName = "payload")]
        public RealTimeEventPayload Payload { get; set; }

        [JsonProperty(PropertyName = "eventProcessedTime")]
        public DateTime? EventProcessedTime { get; set; }
    }
}
