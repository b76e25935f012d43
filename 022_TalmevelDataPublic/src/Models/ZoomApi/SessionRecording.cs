/*
 * Maps a recording's JSON: uuid, meeting, account and host ids, topic, type, start time and zone,
 * host email, duration, total size, file count, share URL and the list of files.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class SessionRecording
    {
        [JsonProperty(PropertyName = "uuid")]
        public string UUID { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string MeetingId { get; set; }

        [JsonProperty(PropertyName = "account_id")]
        public string AccountId { get; set; }

        [JsonProperty(PropertyName = "host_id")]
        public string HostId { get; set; }

        [JsonProperty(PropertyName = "topic")]
        public string Topic { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        /// <summary>
        /// Not nullable, so an absent start_time leaves DateTime.MinValue, and an explicit null
        /// fails deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "start_time")]
        public DateTime StartTime { get; set; }

        [JsonProperty(PropertyName = "timezone")]
        public string TimeZone { get; set; }

        [JsonProperty(PropertyName = "host_email")]
        public string HostEmail { get; set; }

        [JsonProperty(PropertyName = "duration")]
        public long Duration { get; set; }

        /// <summary>
        /// Sizes and counts are long, so totals beyond the int range still fit.
        /// </summary>
        [JsonProperty(PropertyName = "total_size")]
        public long TotalSize { get; set; }

        [JsonProperty(PropertyName = "recording_count")]
        public long RecordingCount { get; set; }

        [JsonProperty(PropertyName = "share_url")]
        public string ShareUrl { get; set; }

        /// <summary>
        /// Stays null when recording_files is absent from the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "recording_files")]
        public List<SessionRecordingFile> RecordingFiles { get; set; }
    }
}
