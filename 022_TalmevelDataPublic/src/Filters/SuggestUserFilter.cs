using Talmevel.Data.Public.Models;
using System;

namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// Adds group-exclusion and provider criteria to the receiver suggestion criteria.
    /// </summary>
    public class SuggestUserFilter : SuggestReceiverFilter
    {
        public Guid? IsNotInGroup { get; set; }

        public string ProviderName { get; set; }

        /// <summary>
        /// Copies the properties from this object to the passed in filter
        /// </summary>
        /// <param name="filter">The object used to copy our properties</param>
        public void CopyTo(SuggestUserFilter filter)
        {
            // Copies the base criteria first, then the user-specific fields; the target must not
            // be null.
            base.CopyTo(filter); 
            filter.IsNotInGroup = IsNotInGroup;
            filter.ProviderName = ProviderName;
        }
    }
}
