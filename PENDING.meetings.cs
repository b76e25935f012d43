// PENDING (branch meetings): placeholders until data (022) lands
// the lead removes this file then. Only the members 030 calls.
namespace Talmevel.Data.Public.Models.ZoomApi
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class SessionRecordingFile
    {
        [JsonProperty(PropertyName = "id")] public string Id { get; set; }
        [JsonProperty(PropertyName = "meeting_id")] public string MeetingId { get; set; }
        [JsonProperty(PropertyName = "recording_start")] public string RecordingStartTime { get; set; }
        [JsonProperty(PropertyName = "recording_end")] public string RecordingEndTime { get; set; }
        [JsonProperty(PropertyName = "file_type")] public string FileType { get; set; }
        [JsonProperty(PropertyName = "file_size")] public long FileSize { get; set; }
        [JsonProperty(PropertyName = "download_url")] public string DownloadUrl { get; set; }
        [JsonProperty(PropertyName = "status")] public string Status { get; set; }
        [JsonProperty(PropertyName = "recording_type")] public string RecordingType { get; set; }
    }

    public class SessionRecording
    {
        [JsonProperty(PropertyName = "uuid")] public string UUID { get; set; }
        [JsonProperty(PropertyName = "id")] public string MeetingId { get; set; }
        [JsonProperty(PropertyName = "account_id")] public string AccountId { get; set; }
        [JsonProperty(PropertyName = "host_id")] public string HostId { get; set; }
        [JsonProperty(PropertyName = "topic")] public string Topic { get; set; }
        [JsonProperty(PropertyName = "type")] public int Type { get; set; }
        [JsonProperty(PropertyName = "start_time")] public DateTime StartTime { get; set; }
        [JsonProperty(PropertyName = "host_email")] public string HostEmail { get; set; }
        [JsonProperty(PropertyName = "duration")] public long Duration { get; set; }
        [JsonProperty(PropertyName = "recording_files")] public List<SessionRecordingFile> RecordingFiles { get; set; }
    }
}
