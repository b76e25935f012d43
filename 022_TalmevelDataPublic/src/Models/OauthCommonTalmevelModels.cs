namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes an OAuth grant flow type.
    /// </summary>
    public enum OauthFlowType : short
    {
        // DO NOT use explicit data values for these: changing them would
        // change the behavior of existing OAuth clients.
        AuthorizationCode,
        /// <summary>
        /// Values follow declaration order from AuthorizationCode = 0, so only append.
        /// </summary>
        Implicit,
        /// <summary>
        /// Hybrid is 2.
        /// </summary>
        Hybrid,
        ClientCredentials,
        ResourceOwner,
        Custom,
        /// <summary>
        /// Proof-key flows were appended at 6 and 7 to keep earlier values.
        /// </summary>
        AuthorizationCodeWithProofKey,
        HybridWithProofKey,
    };
    /// <summary>
    /// Indicates the kind of OAuth access token that should be used.
    /// </summary>
    public enum OauthAccessTokenType : short
    {
        /// <summary>
        /// JSON Web Token
        /// </summary>
        JWT,
        /// <summary>
        /// Reference token (token ID)
        /// </summary>
        Reference,
    };
}
