/*
 * Carries an optional session Guid for narrowing slide deck queries.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class SlideDeckFilter
    {
        public Guid? IsInSession { get; set; }
    }
}
