using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A refresh-token session; the token is valid until TokenSessionExpiration.
    /// </summary>
    public class UserTokenSession
    {
        public Guid TokenSessionId { get; set; }

        /// <summary>
        /// UserId is null only if SubId is from an external source.
        /// </summary>
        public Guid? UserId { get; set; }

        public string RefreshToken { get; set; }

        public DateTime TokenSessionCreated { get; set; }

        public DateTime TokenSessionExpiration { get; set; }
    }
}
