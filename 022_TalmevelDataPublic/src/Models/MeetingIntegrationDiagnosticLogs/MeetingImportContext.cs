using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// Class to serialize what the import contextual data looked like during an Import Task execution
    /// </summary>
    public class MeetingImportContext
    {
        /// <summary>
        /// The Talmevel affiliation id
        /// </summary>
        public int AffiliationId { get; set; }
        /// <summary>
        /// The meeting tracking fields map to retrieve teh meeting id
        /// </summary>
        public List<TrackingField> TrackingFields { get; set; }
        /// <summary>
        /// The host user email that was mapped to a talmevel account
        /// </summary>
        public string HostUserEmail { get; set; }
        /// <summary>
        /// Determines if a external provider host had a mapped talmevel account 
        /// </summary>
        public bool HostFound { get; set; }
        /// <summary>
        /// Determines if a meeting is eligible for meeting import
        /// </summary>
        public bool? CanImport { get; set; }
        /// <summary>
        /// The talmevel user public id used for meeting import
        /// </summary>
        public Guid TalmevelUserId { get; set; }
        /// <summary>
        /// The user opt in out setting used by Meeting Import
        /// </summary>
        public ExternalProviderUserImportType? UserOptInOutSetting { get; set; }
        /// <summary>
        /// The custom folder mapping option used by Meeting Import
        /// </summary>
        public MeetingImportCustomFolderMappingOption? MappedExternalContextFolderMappingOption { get; set; }
        /// <summary>
        /// The custom folder id used by Meeting Import 
        /// </summary>
        public Guid? MappedMeetingIdFolder { get; set; }
        /// <summary>
        /// The external provider id
        /// </summary>
        public Guid ExternalProviderPublicId { get; set; }
        /// <summary>
        /// The meeting context folder mapped to improt the meeting integration returned by meeting import
        /// </summary>
        public Guid MappedExternalContextFolderPublicId { get; set; }
        /// <summary>
        /// The session group meeting import override type returned by meeting import
        /// </summary>
        public SessionGroupMeetingImportOverrideType? SessionGroupMeetingImportOverrideType { get; set; }
        /// <summary>
        /// The accepted import user group used by meeting import
        /// </summary>
        public Guid? AcceptedImportUserGroupPublicId { get; set; }
        /// <summary>
        /// The user mapping options type used by meeting import
        /// </summary>
        public ExternalProviderUserMappingOptions UserMappingOptions { get; set; }
        /// <summary>
        /// The talmevel default global meeting import folder id
        /// </summary>
        public Guid? DefaultGlobalFolderPublicId { get; set; }
        /// <summary>
        /// Determines if ensure import report event flag is set true
        /// </summary>
        public bool EnsureImport { get; set; }
        /// <summary>
        /// The meeting import automatic import type determined by the import task executable
        /// </summary>
        public MeetingImportAutomaticImportType AutomaticImportType { get; set; }
        /// <summary>
        /// The meeting import lti import type determined by the import task executor
        /// </summary>
        public MeetingImportLtiImportType LtiImportType { get; set; }
        /// <summary>
        /// The rejection reason from meeting import
        /// </summary>
        public ExternalImportRejectionReason RejectionReason { get; set; }
        /// <summary>
        /// Determines if meeting import has determined if the external provider recording is associated
        /// to a personal meeting id
        /// </summary>
        public bool IsPersonalMeetingId { get; set; }
        /// <summary>
        /// determines if meeting automatic imports have been disabled for ners with external providters personal meeting ids
        /// </summary>
        public bool IgnoreLtiOnPersonalMeetings { get; set; }
    }
}
