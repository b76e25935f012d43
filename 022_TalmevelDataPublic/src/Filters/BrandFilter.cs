/*
 * Carries optional affiliation and department Guids for narrowing brand queries.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class BrandFilter
    {
        public Guid? IsInAffiliation { get; set; }
        public Guid? IsInDepartment { get; set; }
    }
}
