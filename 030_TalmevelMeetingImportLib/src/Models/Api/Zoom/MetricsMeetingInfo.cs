using System;
using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    /// <summary>
    /// One past meeting instance from GET /metrics/meetings, also built from the account and user recording
    /// lists; property names match the JSON field names.
    /// </summary>
    public class MetricsMeetingInfo
    {
        public string uuid { get; set; }

        public long id { get; set; }

        public string topic { get; set; }

        public string host { get; set; }

        public string email { get; set; }

        public DateTime start_time { get; set; }

        public DateTime? end_time { get; set; }

        public bool has_recording { get; set; }

        /// <summary>
        /// Not from Zoom: the compound <see cref="ZoomRecordingIdentifier"/> string of the recording this entry
        /// stands for (the meeting UUID alone when the meeting's recordings are merged).
        /// </summary>
        [JsonIgnore]
        public string RecordingId { get; set; }
    }
}
