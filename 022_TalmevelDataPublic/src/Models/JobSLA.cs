/*
 * Guid-keyed model that links a job type and an affiliation to optional limits in seconds; paging
 * defaults to 50 items per page and allows at most 1000.
 */
using System;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class JobSLA : ModelBase<Guid>
    {
        public JobSLA() : base(ClassName) { }

        /// <summary>
        /// The new keyword hides the base ClassName; the value is "JobSLA", which the constructor
        /// hands to the base.
        /// </summary>
        public static readonly new string ClassName = typeof(JobSLA).Name;

        public Guid JobTypeId { get; set; }
        public Guid AffiliationId { get; set; }
        public int? MaxQueuedSeconds { get; set; }
        public int? MaxDeadlineSeconds { get; set; }
    }
}
