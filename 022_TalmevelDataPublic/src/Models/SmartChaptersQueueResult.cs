using Talmevel.Data.Public.Attributes;
using Talmevel.Shared;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for the result of trying to queue smart chapters on a session
    /// </summary>
    public class SmartChaptersQueueResult : ModelBase
    {
        /// <summary>
        /// Evaluates to "SmartChaptersQueueResult"; the constructor passes it to the base as the
        /// type name.
        /// </summary>
        public static readonly string ClassName = typeof(SmartChaptersQueueResult).Name;

        /// <summary>
        /// streamsQueued is a public field, not a property, and is left at zero unless it is set.
        /// Zero also signals a failed request.
        /// </summary>
        public SmartChaptersQueueResult() : base(ClassName) { }

        /// <summary>
        /// The number of media streams queued for transcript generation.
        /// If the request to generate transcripts failed, this value will equal zero.
        /// </summary>
        public int streamsQueued;
    }
}
