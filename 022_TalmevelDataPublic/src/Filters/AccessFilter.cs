/*
 * Carries optional group, user and item Guids, an item type string and a public-invites-only flag
 * for access queries.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class AccessFilter
    {
        public Guid? GroupId { get; set; }

        public Guid? UserId { get; set; }

        public Guid? ItemId { get; set; }

        public string ItemType { get; set; }

        public bool PublicInvitesOnly { get; set; }
    }
}
