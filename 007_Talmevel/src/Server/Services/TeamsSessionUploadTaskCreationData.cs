using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class TeamsSessionUploadTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Remapping is off here too. These times are non-nullable, while the same times on
        /// TeamsSessionUploadServiceTask are nullable.
        /// </summary>
        public TeamsSessionUploadTaskCreationData() : base(false) { }

        /// <summary>
        /// Name of the recording item
        /// </summary>
        [DataMember]
        public string RecordingName { get; set; }

        /// <summary>
        /// File name of the recording
        /// </summary>
        [DataMember]
        public string RecordingFileName { get; set; }

        /// <summary>
        /// Recording item Id in OneDrive / SharePoint
        /// </summary>
        [DataMember]
        public string RecordingItemId { get; set; }

        /// <summary>
        /// Recording drive id in OneDrive / SharePoint
        /// </summary>
        [DataMember]
        public string RecordingDriveId { get; set; }

        /// <summary>
        /// Temporary download URL for recording
        /// </summary>
        [DataMember]
        public string RecordingDownloadUrl { get; set; }

        /// <summary>
        /// Public ID of associated MeetingIntegrationEntity
        /// </summary>
        [DataMember]
        public Guid MeetingIntegrationEntityPublicId { get; set; }

        /// <summary>
        /// Recording start time
        /// </summary>
        [DataMember]
        public DateTime RecordingStartedTime { get; set; }

        /// <summary>
        /// Recording created time
        /// </summary>
        [DataMember]
        public DateTime RecordingCreatedTime { get; set; }

        /// <summary>
        /// The email of the Teams host for the recording
        /// </summary>
        [DataMember]
        public string HostEmail { get; set; }

        /// <summary>
        /// The display name of the Teams host for the recording
        /// </summary>
        [DataMember]
        public string HostDisplayName { get; set; }

        /// <summary>
        /// Teams channel name for the recoridng
        /// </summary>
        [DataMember]
        public string ChannelName { get; set; }
    }
}
