/*
 * Reads the account id and recording object from JSON. DownloadToken and ScheduledStartTime have
 * no JsonProperty, so they bind to their own names.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class SessionNotification
    {
        [JsonProperty(PropertyName = "account_id")]
        public string AccountId { get; set; }

        [JsonProperty(PropertyName = "object")]
        public SessionRecording Payload { get; set; }

        public string DownloadToken { get; set; }

        public DateTime? ScheduledStartTime { get; set; }
    }
}
