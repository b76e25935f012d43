/*
 * Carries one meeting integration entity record: affiliation, external provider and public ids,
 * entity value and parent value, type and status, optional user and default session group, OAuth
 * token fields, delta token and timestamp, creation date and title.
 */
using System;

namespace Talmevel.Data.Public.Models.MeetingIntegration {

    public class MeetingIntegrationEntity {
        public int AffiliationId { get; set; }
		public Guid ExternalProviderPublicId { get; set; }		
		public string MeetingIntegrationEntityValue { get; set; }
		public string ParentMeetingIntegrationEntityValue { get; set; }
		public MeetingIntegrationEntityType MeetingIntegrationEntityType { get; set; }
		public ExternalProviderMeetingIntegrationStatus MeetingIntegrationStatus { get; set; }
		public Guid? UserId { get; set; }
		public Guid? DefaultSessionGroupPublicId { get; set; }
		public string DefaultSessionGroupLongName { get; set; }
        public Guid PublicId { get; set; }		
		public string OAuthToken { get; set; }
		public string OAuthRefreshTokenEncrypted { get; set; }
		public string OAuthRefreshTokenEncryptionKeyEncrypted { get; set; }
		/// <summary>
		/// Nullable, so a record can carry no token expiration at all.
		/// </summary>
		public DateTime? OAuthTokenExpiration { get; set; }
		public string DeltaToken { get; set; }
		public DateTime? DeltaTimestamp { get; set; }
		public DateTime CreateDate { get; set; }
		public string Title { get; set; }
    }
}
