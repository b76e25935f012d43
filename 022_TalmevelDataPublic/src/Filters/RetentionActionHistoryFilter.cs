using System;

namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// Filter for the retention action history server method.
    /// </summary>
    public class RetentionActionHistoryFilter
    {
        /// <summary>
        /// Id of the owner of this retention action.
        /// </summary>
        public Guid? OwnerId { get; set; }
        /// <summary>
        /// Filters the retention action history to only return action after an inclusive date and time.
        /// </summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Filters the retention action history to only return action before an inclusive date and time.
        /// </summary>
        public DateTime? EndDate { get; set; }
    }
}
