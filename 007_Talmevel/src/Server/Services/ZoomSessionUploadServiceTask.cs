using System;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Service task that allows for configuring the ZoomSessionUpload service task
    /// </summary>
    [DataContract]
    public class ZoomSessionUploadServiceTaskConfiguration
    {
        /// <summary>
        /// True if Large File upload by-path is enabled
        /// </summary>
        [DataMember]
        public bool LargeFileUploadPathEnabled { get; set; }

        /// <summary>
        /// Minimum Recording file size (in bytes) to activate Large file by-path
        /// </summary>
        [DataMember]
        public long LargeFileUploadMinimumSize { get; set; }

        /// <summary>
        /// Configuration value for Zoom open source player
        /// </summary>
        [DataMember]
        public ZoomImportStreamExperienceLevel ZoomImportStreamExperienceLevel { get; set; }

        /// <summary>
        /// Configuration value for dynamic user mapping
        /// </summary>
        [DataMember]
        public ExternalProviderUserMappingOptions UserMappingOptions { get; set; }

        /// <summary>
        /// Configuration value to preferentially use caption over zoom transcript files when
        /// both are present
        /// </summary>
        [DataMember]
        public bool PreferClosedCaptionTranscripts { get; set; }

        /// <summary>
        /// Configuration value to write all service task logs to the diagnostics
        /// log file.
        /// </summary>
        [DataMember]
        public bool WriteToDiagnosticsLog { get; set; }

        /// <summary>
        /// Configuration value to allow Corp available recordings to process as well.
        /// This is required for unlicensed Zoom integrations. It will always be true
        /// for licensed Zoom integrations.
        /// </summary>
        [DataMember]
        public bool AllowCorpZoomRecordings { get; set; }

        /// <summary>
        /// Configuration value to disable SSL downloads of recordings.
        /// </summary>
        [DataMember]
        public bool DisableSslDownloads { get; set; }

        /// <summary>
        /// This config allows for on premise Zoom setups to make a transformation to urls prior
        /// to the raw download actions that streams take.
        /// </summary>
        [DataMember]
        public string OnPremRecordingUrlRegex { get; set; }

        /// <summary>
        /// This config allows for on premise Zoom setups to make a transformation to urls prior
        /// to the raw download actions that streams take.
        /// </summary>
        [DataMember]
        public string OnPremRecordingUrlTransform { get; set; }
    }

    /// <summary>
    /// Service task used to create the new Session/Delivery on the Talmevel site
    /// </summary>
    [DataContract]
    public class ZoomSessionUploadServiceTask : ServiceTask
    {
        /// <summary>
        /// Zoom Account Specific subdomain, used for translating Zoom Users and Meetings between services
        /// </summary>
        [DataMember]
        public string AccountId { get; set; }

        /// <summary>
        /// Zoom Recording ID from which to generate a Stream
        /// </summary>
        [DataMember]
        public string RecordingId { get; set; }

        /// <summary>
        /// The unique (per host) ID of the meeting (not the sharded, site-wide ID)
        /// </summary>
        [DataMember]
        public string MeetingId { get; set; }

        /// <summary>
        /// ID of the external provider 
        /// </summary>
        [DataMember]
        public int ExternalProviderId { get; set; }

        /// <summary>
        /// ID of the external provider zoom configuration
        /// </summary>
        [DataMember]
        public int ExternalProviderZoomId { get; set; }

        /// <summary>
        /// Timezone id of the time zone that the recording file occurred in
        /// </summary>
        [DataMember]
        public string TimeZoneInfoId { get; set; }

        /// <summary>
        /// JWT token used to authenticate Zoom Download URLs
        /// </summary>
        [DataMember]
        public string DownloadToken { get; set; }

        /// <summary>
        /// PublicId of the external provider due to UI connect-to-LTI
        /// </summary>
        [DataMember]
        public Guid ExternalProviderPublicId { get; set; }

        /// <summary>
        /// PublicId of the affiliation due to UI connect-to-LTI
        /// </summary>
        [DataMember]
        public Guid AffiliationPublicId { get; set; }

        /// <summary>
        /// Configuration settings for a current session upload
        /// </summary>
        [DataMember]
        public ZoomSessionUploadServiceTaskConfiguration Configuration { get; set; }

        /// <summary>
        /// The Zoom user email that will become the session Host
        /// </summary>
        [DataMember]
        public string ZoomHostEmail { get; set; }

        /// <summary>
        /// If not empty, the LtiPro folder context associated with the Zoom user email.
        /// </summary>
        [DataMember]
        public string LtiProFolderContext { get; set; }

        /// <summary>
        /// Whether or not to make sure the newly created session is published to the api db.
        /// </summary>
        [DataMember]
        public bool EnsureImport { get; set; }

        /// <summary>
        /// Flag determining if we should store all participants/invitees in the metadata. 
        /// </summary>
        [DataMember]
        public bool StoreParticipantsInvitees { get; set; }

        /// <summary>
        /// The number of times this task has been retried in the event of a retryable exception
        /// </summary>
        [DataMember]
        public int RetryCount { get; set; }
    }
}
