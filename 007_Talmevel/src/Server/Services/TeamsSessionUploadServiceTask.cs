/*
 * Declares two serializable types: a small configuration object holding user mapping options, and
 * a task that carries that configuration together with one recording's names, drive and item ids,
 * download URL, host, channel and times. The task also holds the public ids of the meeting
 * integration, the external provider and the affiliation. Neither type has logic, so every value
 * comes from the code that builds or deserializes it.
 */
using Talmevel.Common;
using Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class TeamsSessionUploadServiceTaskConfiguration
    {
        [DataMember]
        public ExternalProviderUserMappingOptions UserMappingOptions { get; set; }
    }

    [DataContract]
    public class TeamsSessionUploadServiceTask : ServiceTask
    {
        [DataMember]
        public TeamsSessionUploadServiceTaskConfiguration Configuration { get; set; }

        [DataMember]
        public string RecordingName { get; set; }

        [DataMember]
        public string RecordingFileName { get; set; }

        [DataMember]
        public string RecordingItemId { get; set; }

        [DataMember]
        public string RecordingDriveId { get; set; }

        [DataMember]
        public string RecordingDownloadUrl { get; set; }

        [DataMember]
        public Guid MeetingIntegrationEntityPublicId { get; set; }

        [DataMember]
        public Guid ExternalProviderPublicId { get; set; }

        /// <summary>
        /// Kept as a string id, so it serializes as plain text; nothing here checks that it names a
        /// real time zone.
        /// </summary>
        [DataMember]
        public string TimeZoneInfoId { get; set; }

        [DataMember]
        public string HostEmail { get; set; }

        [DataMember]
        public string HostDisplayName { get; set; }

        /// <summary>
        /// Nullable, unlike the non-nullable DateTime fields in the Teams creation data type, so a
        /// task can be serialized without a start or created time.
        /// </summary>
        [DataMember]
        public DateTime? RecordingStartedTime { get; set; }

        [DataMember]
        public DateTime? RecordingCreatedTime { get; set; }

        [DataMember]
        public bool StoreParticipantsInvitees { get; set; }

        [DataMember]
        public string ChannelName { get; set; }

        [DataMember]
        public Guid AffiliationPublicId { get; set; }
    }
}
