using System;

namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// Class that contains the options for a heatmap analytics filter. 
    /// </summary>
    public class HeatMapAnalyticsFilter
    {
        /// <summary>
        /// This filters the heatmap to only contain data for the specified session.
        /// </summary>
        public Guid? SessionID { get; set; }

        /// <summary>
        /// This is the start time that the filter will search from.
        /// </summary>
        public DateTimeOffset? StartTime { get; set; }

        /// <summary>
        /// This is the end time that the filter will search to.
        /// </summary>
        public DateTimeOffset? EndTime { get; set; }

        /// <summary>
        /// This is the amount of 'buckets' that the heatmap data will be split into.
        /// </summary>
        public int? Buckets { get; set; }

        /// <summary>
        /// Whether or not this result set should return only live results
        /// </summary>
        public bool? OnlyLive { get; set; }
    }
}
