using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class ZoomSessionUploadTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Zoom imports always turn off task type remapping, and AffiliationId is left at 0.
        /// </summary>
        public ZoomSessionUploadTaskCreationData() : base(false) { }

        /// <summary>
        /// Zoom account ID
        /// </summary>
        [DataMember]
        public string AccountId { get; set; }

        /// <summary>
        /// Zoom recording ID
        /// </summary>
        [DataMember]
        public string RecordingId { get; set; }

        /// <summary>
        /// Zoom meeting ID
        /// </summary>
        [DataMember]
        public string MeetingId { get; set; }

        /// <summary>
        /// External Provider Zoom ID
        /// </summary>
        [DataMember]
        public int ExternalProviderZoomId { get; set; }

        /// <summary>
        /// Recording start time
        /// </summary>
        [DataMember]
        public DateTime RecordingStartTime { get; set; }

        /// <summary>
        /// Webhook event received
        /// </summary>
        [DataMember]
        public DateTime WebhookEventReceivedTime { get; set; }

        /// <summary>
        /// Zoom download token
        /// </summary>
        [DataMember]
        public string DownloadToken { get; set; }

        /// <summary>
        /// The email of the Zoom host for the recording
        /// </summary>
        [DataMember]
        public string ZoomHostEmail { get; set; }

        /// <summary>
        /// Folder public Id to which the session should be ingested to.
        /// </summary>
        [DataMember]
        public Guid DestinationFolderPublicId { get; set; }

        /// <summary>
        /// ExternalContextContextId within Talmevel that identifies the Folder to which the session should be ingested to.
        /// </summary>
        [DataMember]
        public string LtiProFolderContext { get; set; }

        /// <summary>
        /// When this flag is true, we want to bypass the deduping logic to avoid
        /// skipping the import if the session was already uploaded.
        /// </summary>
        [DataMember]
        public bool EnsureImport { get; set; }
    }
}
