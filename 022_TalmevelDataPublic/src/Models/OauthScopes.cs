namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes an OAuth scope that can be requested by the client.
    /// </summary>
    public enum OauthScopes
    {
        /// <summary>
        /// Explicit numbers keep granted scopes stable; do not reuse them.
        /// </summary>
        Api = 1,
        /// <summary>
        /// Reserved for platform-internal callers.
        /// </summary>
        InternalApi = 2,
        /// <summary>
        /// Used when a recorder registers itself.
        /// </summary>
        RecorderRegistration = 3,

        /// <summary>
        /// Scope for Talmevel remote recorder app. Do NOT use for general-purpose clients.
        /// </summary>
        RemoteRecorderApi = 4,

        /// <summary>
        /// Scope for Talmevel recorder app.  Do NOT use for general-purpose clients.
        /// </summary>
        RecorderApi = 5,

        /// <summary>
        /// Scope for a client that supports impersonation via talmevel-impersonate extension grant type.
        /// </summary>
        UserPermission = 6,

        /// <summary>
        /// Scope for required to access the token and embedded content endpoints.
        /// </summary>
        ViewEmbeddedContent = 7
    }
}
