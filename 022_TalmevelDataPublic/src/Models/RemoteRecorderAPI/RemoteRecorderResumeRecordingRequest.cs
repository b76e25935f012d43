using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Represents a resume recording request
    /// </summary>
    public class RemoteRecorderResumeRecordingRequest
    {
        /// <summary>
        /// Gets or sets the resume recording time in UTC file time seconds
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("ResumeRecordingTime", Description = "Resume recording time in UTC file time seconds")]
        public double ResumeRecordingTime { get; set; }
    }
}
