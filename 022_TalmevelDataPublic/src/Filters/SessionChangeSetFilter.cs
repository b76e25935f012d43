/*
 * Carries an optional session Guid and committed flag for session change set queries.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class SessionChangeSetFilter
    {
        public Guid? SessionId { get; set; }
        public bool? IsCommitted { get; set; }
    }
}
