/*
 * Guid-keyed model that records, for the SLA named by JobSLAId, when a job was issued and its
 * check-out and completion deadlines; paging defaults to 50 per page, capped at 1000.
 */
using System;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class JobSchedule : ModelBase<Guid>
    {
        public JobSchedule() : base(ClassName) { }

        public static readonly new string ClassName = typeof(JobSchedule).Name;

        public Guid JobSLAId { get; set; }
        public DateTime JobIssued { get; set; }
        public DateTime JobCheckedOutDeadline { get; set; }
        public DateTime JobCompletedDeadline { get; set; }
        /// <summary>
        /// Unlike the deadlines these are nullable, so an entry can exist without actual times.
        /// </summary>
        public DateTime? JobCheckedOut { get; set; }
        public DateTime? JobCompleted { get; set; }
    }
}
