/*
 * Input for creating a Zoom integration: affiliation, name and description, account, OAuth2 tokens
 * and their expiry, last API call, and the initial folder, sharing, import and LTI settings.
 * Unlike ZoomExternalProvider, it holds tokens and has no base class.
 */
using System;

namespace Talmevel.Data.Public.Models
{
    public class ZoomExternalProviderCreate
    {
        public int AffiliationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string AccountId { get; set; }

        public string OAuth2Token { get; set; }

        public string OAuth2RefreshToken { get; set; }

        /// <summary>
        /// Nullable, so no expiry has to be given. The name is spelled TokenExipration and must be
        /// used as it stands.
        /// </summary>
        public DateTime? TokenExipration { get; set; }

        public DateTime? LastSuccessfulAPICall { get; set; }

        public Guid? DefaultSessionGroupPublicId { get; set; }

        public bool AutomaticallyGrantVideoAccessToParticipants { get; set; }

        public bool DeleteRecordingsFromZoomAfterIngestion { get; set; }

        public Guid? AllowedUserImportGroupPublicId { get; set; }

        public MeetingImportAutomaticImportType AutomaticImportType { get; set; }

        public MeetingImportLtiImportType LtiImportType { get; set; }

        public string ZoomUserEmail { get; set; }
    }
}
