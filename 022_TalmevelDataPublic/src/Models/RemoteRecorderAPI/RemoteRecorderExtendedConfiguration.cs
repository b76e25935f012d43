using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;
using Talmevel.Data.Public.Models.RemoteRecorderAPI;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Basic remote recorder configuration
    /// </summary>
    public class RemoteRecorderExtendedConfiguration
    {
        /// <summary>
        /// Gets or sets the number of seconds prior to the start of the next scheduled recording to apply the recording's template configurations.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("SecondsToUseNextRecordingTemplate", Description="The number of seconds prior to the start of the next scheduled recording to apply the recording's template configurations.")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? SecondsToUseNextRecordingTemplate { get; set; }

        /// <summary>
        /// Gets or sets the number of seconds to retain the recording on the client after successful upload of the recording
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("SecondsToDeleteRecordingAfterUpload", Description="The number of seconds to retain the recording on the client after successful upload of the recording")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]        
        public double? SecondsToDeleteRecordingAfterUpload { get; set; }

        /// <summary>
        /// Gets or sets server time in UTC file seconds
        /// </summary>
        /// <remarks>
        /// Servers send UTC time as part of the error and heartbeat messages to help agents determine when to start recordings if the local system clock is off
        /// </remarks>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("ServerTime", Description = "The server time in UTC file seconds")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? ServerTime { get; set; }

        /// <summary>
        /// Gets or sets the preferred type of audio histogram that should be used while recording.
        /// </summary>
        /// <remarks>
        /// Servers send the preferred AudioHistogramModeType as part of the Recording and Heartbeat message to help agents determine which audio histogram type to use when recording.
        /// </remarks>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("AudioHistogramModeType", Description = "Preferred audio histogram type")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public RemoteRecorderAudioHistogramType AudioHistogramModeType { get; set; }

        /// <summary>
        /// Gets or sets the upload API minimum version supported.
        /// </summary>
        [PublicModelDocumentation("UploadApiMinimumVersion", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string UploadApiMinimumVersion { get; set; }

        /// <summary>
        /// Gets or sets the WebReceiver Endpoint
        /// </summary>
        [PublicModelDocumentation("WebReceiverEndpoint", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string WebReceiverEndpoint { get; set; }

        /// <summary>
        /// Gets or sets the Upload API Endpoint
        /// </summary>
        [PublicModelDocumentation("UploadApiEndpoint", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string UploadApiEndpoint { get; set; }

        /// <summary>
        /// Gets or sets the legacy upload chunk size 
        /// </summary>
        [PublicModelDocumentation("LegacyUploadChunkSize", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? LegacyUploadChunkSize { get; set; }

        /// <summary>
        /// Gets or sets the legacy upload send chunk version
        /// </summary>
        [PublicModelDocumentation("LegacyUploadSendChunkVersion", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LegacyUploadSendChunkVersion { get; set; }

        /// <summary>
        /// Gets or sets the recorder API request timeout in seconds
        /// </summary>
        [PublicModelDocumentation("RecorderApiRequestTimeoutInSeconds", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? RecorderApiRequestTimeoutInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the recorder upload request timeout in seconds
        /// </summary>
        [PublicModelDocumentation("RecorderUploadRequestTimeoutInSeconds", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? RecorderUploadRequestTimeoutInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the recorder API concurrent request count
        /// </summary>
        [PublicModelDocumentation("RecorderApiConcurrentRequestCount", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? RecorderApiConcurrentRequestCount { get; set; }

        /// <summary>
        /// Gets or sets the recorder upload concurrent request count
        /// </summary>
        [PublicModelDocumentation("RecorderUploadConcurrentRequestCount", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? RecorderUploadConcurrentRequestCount { get; set; }

        /// <summary>
        /// Gets or sets the HLS broadcast segment duration in seconds
        /// </summary>
        [PublicModelDocumentation("HLSBroadcastSegmentDurationInSeconds", ExcludeFromDocumentation = true)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? HLSBroadcastSegmentDurationInSeconds { get; set; }
    }
}
