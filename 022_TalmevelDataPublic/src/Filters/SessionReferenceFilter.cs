using Talmevel.Data.Public.Models;
using System;

namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// Represents a SessionReferenece filter
    /// </summary>
    public class SessionReferenceFilter
    {
        /// <summary>
        /// Return session references that refer to this session
        /// </summary>
        public Guid? ReferencedSessionId { get; set; }

        /// <summary>
        /// Return session reference of the specified type
        /// </summary>
        public SessionReferenceType? Type { get; set; }

        /// <summary>
        /// Leave out session references to deleted items
        /// </summary>
        public bool ExcludeDeletedItems { get; set; }
    }
}
