/*
 * Carries optional OAuth client criteria: client key Guid, affiliation id, user Guid, integer
 * client id and client type.
 */
using System;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public.Filters
{
    public class OauthClientFilter
    {
        public Guid? ClientKey { get; set; }
        public int? AffiliationId { get; set; }
        public Guid? UserId { get; set; }
        public int? ClientId { get; set; }
        public OauthClientType? ClientTypeId { get; set; }
    }
}
