/*
 * Carries the collection of integer job ids for a job query.
 */
using System.Collections.Generic;

namespace Talmevel.Data.Public.Filters
{
    public class JobFilter
    {
        public IEnumerable<int> Ids { get; set; }
    }
}
