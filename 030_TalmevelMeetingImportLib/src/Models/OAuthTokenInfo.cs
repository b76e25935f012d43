/*
 * Holds an OAuth access token, its refresh token in plain and encrypted forms, an encrypted key,
 * an expiration time and a validity flag.
 */
using System;

namespace Talmevel.MeetingImport.Lib.Models
{
    public class OAuthTokenInfo
    {
        public string OAuthToken { get; set; }

        public string OAuthRefreshToken { get; set; }

        public string OAuthRefreshTokenEncrypted { get; set; }

        public string OAuthRefreshTokenEncryptionKeyEncrypted { get; set; }

        public DateTime Expiration { get; set; }

        public bool IsValid { get; set; }
    }
}
