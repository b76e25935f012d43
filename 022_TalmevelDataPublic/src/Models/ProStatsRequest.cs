namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Base Model Class for Pro Telemetry Query
    /// </summary>
    public class ProStatsRequest : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsRequest).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProStatsRequest" /> class.
        /// </summary>
        public ProStatsRequest() : 
            base(ClassName) 
        { }

        /// <summary>
        /// This holds the last value already read, and a query can resume after it. Being an int,
        /// it is limited to Int32.MaxValue.
        /// </summary>
        public int LastReadValue { get; set; }
    }
}
