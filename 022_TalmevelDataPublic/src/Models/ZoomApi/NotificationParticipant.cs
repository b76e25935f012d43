/*
 * Maps a participant's JSON: participant and user ids, display name, join and leave times, and any
 * sharing details.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class NotificationParticipant
    {
        [JsonProperty(PropertyName = "id")]
        public string ParticipantId { get; set; }

        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "user_name")]
        public string UserName { get; set; }

        /// <summary>
        /// Both times are nullable, so an absent or null join_time or leave_time comes through as
        /// null instead of failing.
        /// </summary>
        [JsonProperty(PropertyName = "join_time")]
        public DateTime? JoinTime { get; set; }

        [JsonProperty(PropertyName = "leave_time")]
        public DateTime? LeaveTime { get; set; }

        [JsonProperty(PropertyName = "sharing_details")]
        public SharingDetails ShareDetails { get; set; }
    }
}
