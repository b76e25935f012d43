using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Represents a pause recording request
    /// </summary>
    public class RemoteRecorderPauseRecordingRequest
    {
        /// <summary>
        /// Gets or sets the pause recording time in UTC file time seconds
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("PauseRecordingTime", Description = "Pause recording time in UTC file time seconds")]
        public double PauseRecordingTime { get; set; }
    }
}
