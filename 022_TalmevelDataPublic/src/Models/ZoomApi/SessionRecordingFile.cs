/*
 * Maps one recording file's JSON: ids, start and end, type, size, play and download URLs, path,
 * status and recording type.
 */
using Newtonsoft.Json;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class SessionRecordingFile
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "meeting_id")]
        public string MeetingId { get; set; }
        
        /// <summary>
        /// Start and end are held as strings, not DateTime, so no date conversion happens on these
        /// properties.
        /// </summary>
        [JsonProperty(PropertyName = "recording_start")]
        public string RecordingStartTime { get; set; }
        
        [JsonProperty(PropertyName = "recording_end")]
        public string RecordingEndTime { get; set; }
        
        [JsonProperty(PropertyName = "file_type")]
        public string FileType { get; set; }
        
        /// <summary>
        /// A long, so file sizes beyond the int range fit.
        /// </summary>
        [JsonProperty(PropertyName = "file_size")]
        public long FileSize { get; set; }
        
        [JsonProperty(PropertyName = "play_url")]
        public string PlayUrl { get; set; }

        [JsonProperty(PropertyName = "download_url")]
        public string DownloadUrl { get; set; }
        
        [JsonProperty(PropertyName = "file_path")]
        public string FilePath { get; set; }
       
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
       
        [JsonProperty(PropertyName = "recording_type")]
        public string RecordingType { get; set; }
    }
}
