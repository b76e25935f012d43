/*
 * Plain data holder pairing a user id and nonce with a creation time and an optional expiry.
 */
using System;

namespace Talmevel.Shared
{
    public class CsrfToken
    {
        public Guid UserId { get; set; }
        public String Nonce { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
