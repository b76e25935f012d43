/*
 * Carries optional job-type and affiliation criteria; each nullable property can stay unset.
 */
using System;

using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public.Filters
{
    public class JobSLAFilter
    {
        public Guid? JobTypeId { get; set; }
        public int? AffiliationId { get; set; }

        public JobSLAFilter() { }
    }
}
