/*
 * Maps a meeting event object: duration, start time and zone, topic, type, meeting id, uuid, host
 * and the participant involved.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class RealTimeEvent
    {
        [JsonProperty(PropertyName = "duration")]
        public long Duration { get; set; }

        /// <summary>
        /// Nullable, unlike SessionRecording.StartTime, so a null or missing start_time is
        /// accepted.
        /// </summary>
        [JsonProperty(PropertyName = "start_time")]
        public DateTime? StartTime { get; set; }

        [JsonProperty(PropertyName = "timezone")]
        public string TimeZone { get; set; }

        [JsonProperty(PropertyName = "topic")]
        public string Topic { get; set; }

        /// <summary>
        /// The JSON id is read as a string into MeetingId and is kept apart from the uuid field.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string MeetingId { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        [JsonProperty(PropertyName = "uuid")]
        public string UUID { get; set; }

        [JsonProperty(PropertyName = "host_id")]
        public string HostId { get; set; }

        [JsonProperty(PropertyName = "participant")]
        public NotificationParticipant Participant { get; set; }
    }
}
