namespace Talmevel.Data.Public.Models.Teams
{
    using System;

    /// <summary>
    /// The metadata information relating to a MS Teams integration
    /// </summary>
    public class TeamsTenantMetadata
    {
        /// <summary>
        /// The association id between users and the external content provider 
        /// </summary>
        public Guid ExternalProviderPublicId { get; set; }

        /// <summary>
        /// The unique integer identifier for the content provider affiliation
        /// </summary>
        public int AffiliationId { get; set; }

        /// <summary>
        /// The logical name for the external provider
        /// </summary>
        public string ExternalProviderName { get; set; }

        /// <summary>
        /// The instance based identifier for the external provider
        /// </summary>
        public string ExternalProviderDescription { get; set; }

        /// <summary>
        /// The internal identifier for the external provider
        /// </summary>
        public int ExternalProviderId { get; set; }

        /// <summary>
        /// The tenantid
        /// </summary>
        public Guid TenantId { get; set; }

        /// <summary>
        /// Creation date of this affiliation
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Alert notification email list
        /// </summary>
        public string AlertNotificationEmailList { get; set; }
    }
}
