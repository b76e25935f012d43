/*
 * Data shapes for JSON payloads. ComplianceRequest and its nested DeauthorizationInfo map
 * snake_case JSON keys to PascalCase properties through JsonProperty attributes.
 * UserRecordingSettings carries no attributes because its property names already match the JSON
 * keys.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class ComplianceRequest
    {
        [JsonProperty(PropertyName = "client_id")]
        public string ClientId { get; set; }
        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }
        [JsonProperty(PropertyName = "account_id")]
        public string AccountId { get; set; }
        /// <summary>
        /// Nested object; it stays null when the key is missing from the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "deauthorization_event_received")]
        public DeauthorizationInfo DeauthorizationEventReceived { get; set; }
        [JsonProperty(PropertyName = "compliance_completed")]
        public bool ComplianceCompleted { get; set; }
    }
    public class DeauthorizationInfo
    {
        [JsonProperty(PropertyName = "account_id")]
        public string AccountId { get; set; }
        /// <summary>
        /// The C# name differs from the JSON key, so renaming the attribute value changes which key
        /// is read and written.
        /// </summary>
        [JsonProperty(PropertyName = "user_data_retention")]
        public bool UserDataRetentionAllowed { get; set; }
        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }
        [JsonProperty(PropertyName = "signature")]
        public string Signature { get; set; }
        /// <summary>
        /// Json.NET parses the JSON date string into this DateTime; a missing key leaves
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "deauthorization_time")]
        public DateTime DeauthorizationTime { get; set; }
        [JsonProperty(PropertyName = "client_id")]
        public string ClientId { get; set; }

    }
    public class UserRecordingSettings
    {
        /// <summary>
        /// Lower-case snake_case names are used as is, so Json.NET binds each key by name without
        /// attributes.
        /// </summary>
        public bool local_recording { get; set; }
        public bool cloud_recording { get; set; }
        public bool record_speaker_view { get; set; }
        public bool record_gallery_view { get; set; }
        public bool record_audio_file { get; set; }
        public bool save_chat_text { get; set; }
        public bool show_timestamp { get; set; }
        public bool recording_audio_transcript { get; set; }
        public string auto_recording { get; set; }
        public bool host_pause_stop_recording { get; set; }
        public bool auto_delete_cmr { get; set; }
        /// <summary>
        /// Stays 0 when the key is absent from the JSON.
        /// </summary>
        public int auto_delete_cmr_days { get; set; }

    }
}
