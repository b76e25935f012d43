using Talmevel.Data.Public.Attributes;
using Talmevel.Data.Public.Models.Teams;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Simplified model of the TeamsTenantMetadata which has sensitive properties removed since they should not be returned over the public API
    /// </summary>
    public class TeamsTenantMetadataWithoutTokens : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "TeamsTenantMetadataWithoutTokens". The object initializer in
        /// BuildFromTeamsTenantMetadata does not set the base type name.
        /// </summary>
        public static readonly string ClassName = typeof(TeamsTenantMetadataWithoutTokens).Name;

        /// <summary>
        /// The asociated external provider public id
        /// </summary>
        public Guid ExternalProviderPublicId { get; set; }

        /// <summary>
        /// The name of the external provider. This may not be unique per row, but will be static for a tenant and is not settable
        /// (For Teams this is always Microsoft1)
        /// </summary>
        public string ExternalProviderName { get; set; }

        /// <summary>
        /// Text description for the external provider
        /// </summary>
        public string ExternalProviderDescription { get; set; }

        /// <summary>
        /// The tenant id for the external provider which this tenant has registered and is allowed to sync data from. 
        /// </summary>
        public Guid TenantId { get; set; }

        /// <summary>
        /// The datetime which the metadata was created
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// List of emails as a string that should be sent when there are possible alerting events that occur inside the sync
        /// - Business rule: This should maybe be expanded to a defined type which contains the last time an email was sent and so on
        /// </summary>
        public string AlertNotificationEmailList { get; set; }

        /// <summary>
        /// Copies only the six listed fields from the source. Any other source property never
        /// reaches this model, so a field added here must also be added to the initializer. A null
        /// argument throws NullReferenceException.
        /// </summary>
        public static TeamsTenantMetadataWithoutTokens BuildFromTeamsTenantMetadata(TeamsTenantMetadata teamsTenantMetadata)
        {
            
            // The result's own Id is not assigned, so it keeps the default Guid value.
            return new TeamsTenantMetadataWithoutTokens()
            {
                ExternalProviderPublicId = teamsTenantMetadata.ExternalProviderPublicId,
                ExternalProviderName = teamsTenantMetadata.ExternalProviderName,
                ExternalProviderDescription = teamsTenantMetadata.ExternalProviderDescription,
                TenantId = teamsTenantMetadata.TenantId,
                CreateDate = teamsTenantMetadata.CreateDate,
                AlertNotificationEmailList = teamsTenantMetadata.AlertNotificationEmailList
            };
            
        }
        #region Type Helpers
        /// <summary>
        /// Case-insensitive comparison against "TeamsTenantMetadataWithoutTokens". A null argument
        /// returns false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Throws if model is null.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}
