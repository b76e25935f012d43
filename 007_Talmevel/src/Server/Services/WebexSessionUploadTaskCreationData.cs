using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class WebexSessionUploadTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// As with Zoom, remapping is off and no affiliation is set.
        /// </summary>
        public WebexSessionUploadTaskCreationData() : base(false) { }

        /// <summary>
        /// Webex recording ID
        /// </summary>
        [DataMember]
        public string RecordingId { get; set; }

        /// <summary>
        /// Webex meeting ID
        /// </summary>
        [DataMember]
        public string MeetingId { get; set; }

        /// <summary>
        /// Associated external provider public Id
        /// </summary>
        [DataMember]
        public Guid ExternalProviderPublicId { get; set; }

        /// <summary>
        /// When the recording starts
        /// </summary>
        [DataMember]
        public DateTime RecordingStartTime { get; set; }

        /// <summary>
        /// Recording creation time
        /// </summary>
        [DataMember]
        public DateTime RecordingCreateTime { get; set; }

        /// <summary>
        /// The email of the Webex host for the recording
        /// </summary>
        [DataMember]
        public string HostEmail { get; set; }
    }
}
