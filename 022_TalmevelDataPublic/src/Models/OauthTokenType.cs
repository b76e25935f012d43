namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes an OAuth token type.
    /// </summary>
    public enum OauthTokenType : short
    {
        /// <summary>
        /// Values are implicit from 0; append new types at the end.
        /// </summary>
        AuthorizationCode,
        RefreshToken,
        AccessToken,
        /// <summary>
        /// A platform-specific token type beside the standard OAuth ones.
        /// </summary>
        TalmevelToken,
    };
}
