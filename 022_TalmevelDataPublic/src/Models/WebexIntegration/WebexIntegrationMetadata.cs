/*
 * The full record of a Webex integration, holding internal and public ids, account and user ids,
 * OAuth tokens with their expiry, polling and lock times, and import and sharing settings.
 */
using System;

namespace Talmevel.Data.Public.Models.WebexIntegration
{
    public class WebexIntegrationMetadata
    {
        public int ExternalProviderWebexId { get; set; }

        public Guid ExternalProviderPublicId { get; set; }

        public int AffiliationId { get; set; }

        public string ExternalProviderName { get; set; }

        public string ExternalProviderDescription { get; set; }

        /// <summary>
        /// Internal int ids like this one are not copied by BuildFromWebexIntegrationMetadata.
        /// </summary>
        public int ExternalProviderId { get; set; }

        public string AccountId { get; set; }

        public string ExternalUserId { get; set; }

        /// <summary>
        /// This token and the refresh token below are not copied by
        /// BuildFromWebexIntegrationMetadata, so they never reach the public model.
        /// </summary>
        public string OAuthToken { get; set; }

        public string OAuthRefreshToken { get; set; }

        public DateTime TokenExpiration { get; set; }

        public DateTime? LockedForOAuthRefreshTimeStamp { get; set; }

        public ExternalProviderMeetingIntegrationStatus MeetingIntegrationStatus { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>
        /// The folder is held both as this Guid and as the int below. Only the Guid is copied, into
        /// DefaultFolderPublicId.
        /// </summary>
        public Guid? DefaultSessionGroupPublicId { get; set; }

        public int? DefaultSessionGroupId { get; set; }

        public Guid? AcceptedImportUserGroupPublicId { get; set; }

        public string AlertNotificationEmailList { get; set; }

        public DateTime? NextPollStartDate { get; set; }

        public MeetingImportAutomaticImportType AutomaticImportType { get; set; }

        /// <summary>
        /// WebexIntegrationMetadataPublic has no counterpart for this, so it is dropped when the
        /// public model is built.
        /// </summary>
        public MeetingImportLtiImportType LtiImportType { get; set; }

        public bool AutoShareTalmevelParticipants { get; set; }

        public bool AutoShareNonTalmevelParticipants { get; set; }
    }
}
