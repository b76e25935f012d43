/*
 * Carries a token key string and optional client and user Guids for token deletion.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class OauthDeleteTokenFilter
    {
        public string TokenKey { get; set; }
        public Guid? ClientId { get; set; }
        public Guid? UserId { get; set; }
    }
}
