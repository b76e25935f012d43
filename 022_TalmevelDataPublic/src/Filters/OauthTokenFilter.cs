/*
 * Carries OAuth token criteria: a token id string, optional user Guid, token type and client key
 * Guid.
 */
using Talmevel.Data.Public.Models;
using System;

namespace Talmevel.Data.Public.Filters
{
    public class OauthTokenFilter
    {
        public string TokenId { get; set; }
        public Guid? UserId { get; set; }
        public OauthTokenType? TokenType { get; set; }
        public Guid? ClientKey { get; set; }
    }
}
