using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A request to update the mutable fields
    /// The mutable fields will be unspecified until the clients are identified that will consume this model
    /// It is acceptable to also use the GET model and just add additional fields for these operations
    /// For this POC we have identified a few fields that we want to allow them to update
    /// </summary>
    public class TeamsTenantMetadataUpdateRequest : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "TeamsTenantMetadataUpdateRequest". The constructor does not pass it to the
        /// base.
        /// </summary>
        public static readonly string ClassName = typeof(TeamsTenantMetadataUpdateRequest).Name;

        /// <summary>
        /// Only the three properties below can be set through this request.
        /// AlertNotificationEmailList is a single string, and no format is enforced here.
        /// </summary>
        public TeamsTenantMetadataUpdateRequest() { }

        /// <summary>
        /// The asociated external provider public id
        /// </summary>
        public Guid ExternalProviderPublicId { get; set; }

        /// <summary>
        /// Text description for the external provider
        /// </summary>
        public string ExternalProviderDescription { get; set; }

        /// <summary>
        /// List of emails as a string that should be sent when there are possible alerting events that occur inside the sync
        ///  - Business rule: This should maybe be expanded to a defined type which contains the last time an email was sent and so on
        /// </summary>
        public string AlertNotificationEmailList { get; set; }


        #region Type Helpers
        /// <summary>
        /// Case-insensitive match on "TeamsTenantMetadataUpdateRequest". A null argument returns
        /// false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Throws on a null model.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}
