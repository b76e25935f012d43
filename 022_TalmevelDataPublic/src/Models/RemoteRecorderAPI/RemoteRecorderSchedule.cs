using System;
using Talmevel.Data.Public.Models;
using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// These are the next X (server settable) scheduled recordings for the remote recorder
    /// </summary>
    public class RemoteRecorderSchedule : APIError
    {
        /// <summary>
        /// Represents a recording that should happen, will be polled when heartbeats come in. May in future also do a push to the recorder, but this was not an MVP case
        /// </summary>
        public class RemoteRecorderScheduledRecording
        {
            /// <summary>
            /// Gets or sets unique identifier for your recording. Passing a new id will update the existing event
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public Guid? Id { get; set; }

            /// <summary>
            /// Gets or sets the session ID for the session that should be recorded
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public Guid SessionId { get; set; }

            /// <summary>
            /// Gets or sets the (internal) session key of the session corresponding to the scheduled recording
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            [PublicModelDocumentation("InternalSessionId", ExcludeFromDocumentation = true)]
            public Guid? InternalSessionId { get; set; }

            /// <summary>
            /// Gets or sets the session name that should be recorded
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public string SessionName { get; set; }

            /// <summary>
            /// Gets or sets the folder ID where the recording should be saved
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public Guid FolderId { get; set; }

            /// <summary>
            /// Gets or sets the folder name where the recording should be saved
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public string FolderName { get; set; }

            /// <summary>
            /// Gets or sets the User ID that is generating the recording (if any)
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public Guid? UserId { get; set; }

            /// <summary>
            /// Gets or sets the start time of the scheduled recording - this is the time you want your recording to start in UTC file seconds - fractional portions of seconds are supported
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public double StartTime { get; set; }

            /// <summary>
            /// Gets or sets the end time of the scheduled recording - this is the time you want your recording to end in UTC file seconds - a maximum scheduled duration of 1 week is enforced - fractional portions of seconds are supported
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public double EndTime { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this recording should be propagated at the completion of the recording as a broadcast
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public bool IsBroadcast { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether it should suppress capturing with primary capture devices such as camera and MIC
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public bool SuppressPrimaryDevices { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether it should suppress capturing with secondary capture devices such as camera and MIC
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public bool SuppressSecondaryDevices { get; set; }

            /// <summary>
            /// Gets or sets quality profile for the primary stream of the recording
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public RemoteRecorder.QualitySettings PrimaryQualitySettings { get; set; }

            /// <summary>
            /// Gets or sets quality profile for the secondary stream of the recording
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            public RemoteRecorder.QualitySettings SecondaryQualitySettings { get; set; }

            /// <summary>
            /// Configurations to be applied when this scheduled recording is scheduled to occur.
            /// </summary>
            [PublicApiModel(PropertyVisibility.PublicAllowed)]
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public RemoteRecorderConfiguration Configuration { get; set; }
        }

        /// <summary>
        /// Gets or sets the id of the schedule - this will be same value as is returned from the heartbeat's schedule version id
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid ScheduleId { get; set; }

        /// <summary>
        /// Gets or sets the current server time 
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public double ServerTime { get; set; }

        /// <summary>
        /// Gets or sets the recordings for this remote recorder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public RemoteRecorderScheduledRecording[] Recordings { get; set; }
    }
}
