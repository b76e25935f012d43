using Talmevel.Data.Public.Models;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// Adds a built-in group type to the receiver suggestion criteria.
    /// </summary>
    public class SuggestGroupFilter : SuggestReceiverFilter
    {
        public BuiltInGroupType? BuiltInType { get; set; }

        /// <summary>
        /// Copies the properties from this object to the passed in filter
        /// </summary>
        /// <param name="filter">The object used to copy our properties</param>
        public void CopyTo(SuggestGroupFilter filter)
        {
            // Copies the base criteria first, then this level's field, so the target ends up with
            // every field set.
            base.CopyTo(filter);
            filter.BuiltInType = BuiltInType;
        }
    }
}
