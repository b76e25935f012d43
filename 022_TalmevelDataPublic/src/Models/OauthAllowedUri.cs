namespace Talmevel.Data.Public.Models
{
    using System;

    using Talmevel.Data.Public.Attributes;

    /// <summary>
    /// Model class for an Oauth allowed client URI.
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class OauthAllowedUri : ModelBase<int>
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(OauthAllowedUri).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="OauthAllowedUri"/> class.
        /// </summary>
        public OauthAllowedUri()
            : base(ClassName)
        {
        }

        /// <summary>
        /// Gets or sets the UriId.
        /// </summary>
        public int UriId { get; set; }

        /// <summary>
        /// Gets or sets the URI.
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// Gets or sets the URI type.
        /// </summary>
        public OauthClientUriType UriType { get; set; }

        /// <summary>
        /// Gets or sets the ClientId this URI belongs to.
        /// </summary>
        public int ClientId { get; set; }

        /// <summary>
        /// Gets a boolean representing if the given model is of the OauthAllowedUri type.
        /// </summary>
        /// <param name="model">model type.</param>
        /// <returns>bool.</returns>
        public static bool IsType(ModelBase model)
        {
            // TypeName is compared ignoring case under the invariant culture, so "oauthalloweduri"
            // also matches. A model whose TypeName is null returns false, but a null model throws
            // a NullReferenceException.
            return string.Equals(model.TypeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
