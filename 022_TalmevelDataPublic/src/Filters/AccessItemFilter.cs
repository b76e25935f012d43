/*
 * Carries the collection of item Guids for an access item query.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Filters
{
    public class AccessItemFilter
    {
        public IEnumerable<Guid> Ids { get; set; }
    }
}
