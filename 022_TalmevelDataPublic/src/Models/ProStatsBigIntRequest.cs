namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Base Model Class for Pro Telemetry Query
    /// </summary>
    public class ProStatsBigIntRequest : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsBigIntRequest).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProStatsBigIntRequest" /> class.
        /// </summary>
        public ProStatsBigIntRequest() : 
            base(ClassName) 
        { }

        /// <summary>
        /// This is the same resume marker as in ProStatsRequest, but as a long so it can hold keys
        /// above Int32.MaxValue.
        /// </summary>
        public long LastReadValue { get; set; }

    }
}
