/*
 * Holds optional criteria for job schedules: a job type, an affiliation, and two nullable flags
 * about completed and checked-out entries, each left null unless assigned.
 */
using System;

using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public.Filters
{
    public class JobScheduleFilter
    {
        public Guid? JobTypeId { get; set; }
        public int? AffiliationId { get; set; }

        public bool? IncludeCompleted { get; set; }
        public bool? IncludeCheckedOut { get; set; }

        public JobScheduleFilter() { }
    }
}
