using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Base Model Class for Pro Telemetry Query
    /// </summary>
    public class ProStatsTimeBoundRequest : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsTimeBoundRequest).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProStatsTimeBoundRequest" /> class.
        /// </summary>
        public ProStatsTimeBoundRequest() : 
            base(ClassName) 
        { }

        /// <summary>
        /// Neither bound is checked here, so MinTime greater than MaxTime is accepted. Both default
        /// to DateTime.MinValue when unset.
        /// </summary>
        public DateTime MinTime { get; set; }
        public DateTime MaxTime { get; set; }

    }
}
