namespace Talmevel.Data.Public.Models
{
    using System;

    using Talmevel.Data.Public.Attributes;

    /// <summary>
    /// Model class for an Oauth Scope.
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class OauthScope : ModelBase<int>
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(OauthScope).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="OauthScope"/> class.
        /// </summary>
        public OauthScope()
            : base(ClassName)
        {
        }

        /// <summary>
        /// Gets or sets the ScopeId.
        /// </summary>
        public int ScopeId { get; set; }

        /// <summary>
        /// Gets or sets the ClientId.
        /// </summary>
        public int ClientId { get; set; }

        /// <summary>
        /// Gets a boolean representing if the given model is of the OauthScope type.
        /// </summary>
        /// <param name="model">model type.</param>
        /// <returns>bool.</returns>
        public static bool IsType(ModelBase model)
        {
            // The match ignores case under the invariant culture. A model whose TypeName was never
            // set fails to match, and passing a null model throws.
            return string.Equals(model.TypeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
