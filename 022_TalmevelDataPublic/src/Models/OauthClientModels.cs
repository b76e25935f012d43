namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the level of access and permissions for an OAuth client.
    /// </summary>
    public enum OauthClientType : short
    {
        // Regular client (default)
        User = 0,

        // Full-access client that is part of Talmevel Platform
        InternalTalmevelSite = 1,
    }

    /// <summary>
    /// Identifies a URI that is associated with an OAuth client.
    /// </summary>
    /// <remarks>
    /// For forward compatibility, clients MUST NOT assume that only those types
    /// mentioned in this file exist, and need to gracefully handle unrecognized
    /// types.
    /// </remarks>
    public enum OauthClientUriType : short
    {
        /// <summary>
        /// Numbers start at 1, so 0 is not a valid URI type.
        /// </summary>
        CorsOrigin = 1,
        /// <summary>
        /// Where the client returns after logout.
        /// </summary>
        PostLogoutRedirect = 2,
        /// <summary>
        /// Where the client receives authorization responses.
        /// </summary>
        Redirect = 3,
    }
}
