/*
 * Extends the suggested-user criteria with a key string and an optional group Guid.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class UserFilter : SuggestUserFilter
    {
        public string Key { get; set; }

        public Guid? IsInGroup { get; set; }
    }
}
