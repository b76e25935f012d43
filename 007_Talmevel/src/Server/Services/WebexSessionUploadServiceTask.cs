using System;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Service task that allows for configuring the WebexSessionUpload service task
    /// </summary>
    [DataContract]
    public class WebexSessionUploadServiceTaskConfiguration
    {
        /// <summary>
        /// Configuration value for dynamic user mapping
        /// </summary>
        [DataMember]
        public ExternalProviderUserMappingOptions UserMappingOptions { get; set; }
    }

    /// <summary>
    /// Service task used to create the new Session/Delivery on the Talmevel site
    /// </summary>
    [DataContract]
    public class WebexSessionUploadServiceTask : ServiceTask
    {
        /// <summary>
        /// Configuration settings for a current session upload
        /// </summary>
        [DataMember]
        public WebexSessionUploadServiceTaskConfiguration Configuration { get; set; }

        /// <summary>
        /// Webex Account Specific subdomain, used for translating Webex Users and Meetings between services
        /// </summary>
        [DataMember]
        public string AccountId { get; set; }

        /// <summary>
        /// Webex user ID whose recording we are uploading
        /// </summary>
        [DataMember]
        public string ExternalUserId { get; set; }

        /// <summary>
        /// Webex Recording ID from which to generate a Stream
        /// </summary>
        [DataMember]
        public string RecordingId { get; set; }

        /// <summary>
        /// The GUID meeting ID (not LegacyId)
        /// </summary>
        [DataMember]
        public string MeetingId { get; set; }

        /// <summary>
        /// ID of the external provider 
        /// </summary>
        [DataMember]
        public Guid ExternalProviderPublicId { get; set; }

        /// <summary>
        /// Timezone id of the time zone that the recording file occurred in
        /// </summary>
        [DataMember]
        public string TimeZoneInfoId { get; set; }

        /// <summary>
        /// Email address of the user account that owns the current recording. Note that email 
        /// is effectively deprecated as it is non-unique and should not be used for auth.
        /// </summary>
        [DataMember]
        public string HostEmail { get; set; }

        /// <summary>
        /// Time at which the recording was created
        /// </summary>
        [DataMember]
        public DateTime? RecordingCreateTime { get; set; }

        /// <summary>
        /// Flag determining if we should store all participants/invitees in the metadata. 
        /// </summary>
        [DataMember]
        public bool StoreParticipantsInvitees { get; set; }
    }
}
