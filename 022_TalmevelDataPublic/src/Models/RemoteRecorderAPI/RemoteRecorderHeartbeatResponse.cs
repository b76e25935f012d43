using System;
using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;
using Talmevel.Data.Public.Models.RemoteRecorderAPI;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// The response to a heartbeat from a client 
    /// </summary>
    public class RemoteRecorderHeartbeatResponse : APIError
    {
        /// <summary>
        /// Gets or sets the server's schedule for this recorder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid ScheduleVersion { get; set; }

        /// <summary>
        /// Gets or sets the settings version 
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid SettingsVersion { get; set; }

        /// <summary>
        /// Gets or sets the interval pinging in seconds
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public int PingInterval { get; set; }

        /// <summary>
        /// Gets or sets the remote recorder configuration
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public RemoteRecorderConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current recording (as per CurrentRecordingSessionId) is in a paused state
        /// If this property is set to null then no valid CurrentRecordingSessionId was provided.
        /// </summary>
        [JsonProperty(NullValueHandling=NullValueHandling.Ignore)]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("RecordingSessionIsPaused", Description="Indicates whether the current recording (as per CurrentRecordingSessionId) is in a paused state. This parameter will not be emitted if no CurrentRecordingSessionId is provided.")]
        public bool? RecordingSessionIsPaused { get; set; }

        /// <summary>
        /// Gets or sets information that tells how to set up live monitoring
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("LiveMonitoring", Description = "This is an object that tells the Remote Recorder how to perform live monitoring.  If null then the Remote Recorder\r\n" +
            "should NOT perform live monitoring.  This object has 2 fields:\r\n" +
            $"  \r\n" +
            "'Mode': The type of live monitoring to perform.\r\n" +
            "\r\n" +
            "'Id': This is a string id.  If this string changes, then the Remote Recorder needs to shut down\r\n" +
            "    its existing WebRTC session (if there is one) and negotiate a new one.")]
        public LiveMonitoringHeartbeatResponseData LiveMonitoring { get; set; }

        /// <summary>
        /// Gets or sets the id of the default session folder in Talmevel
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? DefaultFolder { get; set; }

        /// <summary>
        /// Gets or sets the default primary stream quality setting. These settings apply to all scheduled 
        /// recordings that do not contain such overrides
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public RemoteRecorder.QualitySettings DefaultPrimaryQualitySettings { get; set; }

        /// <summary>
        /// Gets or sets the default secondary stream quality setting. These settings apply to all scheduled 
        /// recordings that do not contain such overrides
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public RemoteRecorder.QualitySettings DefaultSecondaryQualitySettings { get; set; }

        /// <summary>
        /// Gets or sets the extended configurations for this particular recorder.
        /// The return set depends on the included option specified in the request to the heartbeat API
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("ExtendedConfiguration", Description = "Extended configuration for the client. The configuration is only returned if the client specified 'extendedConfigurations' in the request's included options.")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public RemoteRecorderExtendedConfiguration ExtendedConfiguration { get; set; }
    }
}
