using System;
using System.Collections.Generic;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model class for Oauth2 Client.
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000, SortEnumType = typeof(OauthClient.SortOrder))]
    public class OauthClient : ModelBase<int?>
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(OauthClient).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="OauthClient"/> class.
        /// </summary>
        public OauthClient()
            : base(ClassName)
        {
        }

        /// <summary>
        /// Sort order for this entity.
        /// </summary>
        public enum SortOrder
        {
            /// <summary>
            /// Sort by name.
            /// </summary>
            Name,

            /// <summary>
            /// Sort by user.
            /// </summary>
            User,
        }

        /// <summary>
        /// Gets or sets the AffiliationId.
        /// </summary>
        public int AffiliationId { get; set; }

        /// <summary>
        /// Gets or sets the ApiKey which is used by clients for subsequent operations.
        /// </summary>
        public string ApiKey { get; set; }

        /// <summary>
        /// Gets or sets the ClientUrl.
        /// </summary>
        public string ClientURL { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the OauthFlowType.
        /// </summary>
        public OauthFlowType OauthFlowType { get; set; }

        /// <summary>
        /// Gets or sets the list of allowed client uris e.g. redirect uri.
        /// </summary>
        public List<OauthAllowedUri> AllowedClientUris { get; set; }

        /// <summary>
        /// Gets or sets the User.
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Gets or sets the UserId.
        /// </summary>
        public Guid? UserId { get; set; }

        /// <summary>
        /// Gets the ClientId which is the model's Id value.
        /// Issue is that the Id is not equal to RepositoryKey, so this is mapped to ClientId as that is the actual ID.
        /// </summary>
        public int? ClientId { get; set; }

        /// <summary>
        /// Gets or sets a value representing the client secret id.
        /// </summary>
        public string ClientSecret { get; set; }

        /// <summary>
        /// Gets or sets client token duration in days.
        /// </summary>
        public int? TokenDuration { get; set; }

        /// <summary>
        /// Gets or sets the client access token type.
        /// </summary>
        public OauthAccessTokenType Oauth2AccessTokenType { get; set; }

        /// <summary>
        /// Gets or sets the client type.
        /// </summary>
        public OauthClientType Oauth2ClientType { get; set; }

        /// <summary>
        /// Gets the RepositoryKey, which is null if the model has not been given
        /// an Id, or the ClientId if an Id has been provided
        /// Issue is that the Id is not equal to RepositoryKey, so use ClientId to access actual ID.
        /// </summary>
        public override int? RepositoryKey
        {
            // RepositoryKey comes from ClientId, not from Id. Id only acts as a gate: while it is
            // null the key is null even when ClientId is set. Once Id has a value the key is
            // whatever ClientId holds, which may itself be null.
            get => !this.Id.HasValue ? null : this.ClientId;
        }
    }
}
