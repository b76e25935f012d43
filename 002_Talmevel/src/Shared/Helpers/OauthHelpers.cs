using System;
using System.Security.Cryptography;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// Contains utility methods for OAuth registration and authentication
    /// </summary>
    public static class OauthHelpers
    {
        /// <summary>
        /// Creates a client secret or a client ID.
        /// </summary>
        /// <returns>A client secret or a client ID.</returns>
        public static string CreateSecretValue()
        {
            var secret = string.Empty;
            using (var cryptoEngine = new RNGCryptoServiceProvider())
            {
                // 32 random bytes encode to 44 Base64 characters, ending in one '='.
                byte[] bytes = new byte[32];
                cryptoEngine.GetBytes(bytes);
                // Standard Base64 can contain '+', '/' and '='.
                secret = Convert.ToBase64String(bytes);
            }

            return secret;
        }

        /// <summary>
        /// Creates a security token.
        /// </summary>
        /// <returns></returns>
        public static string CreateToken()
        {
            var token = string.Empty;
            using (var generator = new RNGCryptoServiceProvider())
            {
                // 64 bytes encode to 88 Base64 characters, ending in "==".
                var tokenBytes = new byte[64];
                generator.GetBytes(tokenBytes);
                token = Convert.ToBase64String(tokenBytes);
                // '+' and '/' are swapped for URL-safe characters, but the '=' padding stays.
                token = token.Replace("+", "-").Replace("/", "_");
            }

            return token;
        }

        /// <summary>
        /// Checks if the request was a client only oauth request
        /// </summary>
        /// <param name="isAuthenticated">Whether we think it's authenticated</param>
        /// <param name="authenticationType">The oauth type</param>
        /// <param name="subValue">The value of the sub key</param>
        /// <param name="clientValue">The id of the client</param>
        /// <param name="name">The name of the user</param>
        /// <returns>True if request was client only oauth</returns>
        public static bool IsClientOnlyAuthorization(bool isAuthenticated, string authenticationType, string subValue, string clientValue, string name)
        {
            var isClientOnlyOauth = false;
            // Every condition must hold. The scheme and name comparisons are ordinal and
            // case-sensitive, so "bearer" or a name differing only in case is not client-only.
            if (isAuthenticated)
            {
                // They should have the right authentiation type since we only check for Oauth connections
                // If they don't have a Sub claim to a username then this is a client only Oauth otherwise as long as
                //  the client claim is for this client and the user name is the right client name for this client then
                //  we are within our rights to simply use the client as our authentication type
                if (null != authenticationType && (authenticationType.Equals("Bearer") || authenticationType.Equals("JWT")) &&
                    string.IsNullOrWhiteSpace(subValue) && !string.IsNullOrWhiteSpace(clientValue) &&
                    !string.IsNullOrWhiteSpace(name) && name.Equals("client_" + clientValue))
                {
                    isClientOnlyOauth = true;
                }
            }

            return isClientOnlyOauth;
        }
    }
}
