/*
 * Carries an optional session group Guid for narrowing department queries.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class DepartmentFilter
    {
        public Guid? IsInSessionGroup { get; set; }
    }
}
