using Talmevel.Data.Public.Attributes;
using Talmevel.Shared;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Simple state model container returning an enum state about the smart chapters status.
    /// This container will be returned by both a POST and PUT request to this endpoint.
    /// This allows a requestor to specifically check if a POST actually queues the transcription request
    /// </summary>
    public class SmartChaptersInfo : ModelBase
    {
        /// <summary>
        /// Evaluates to "SmartChaptersInfo"; the constructor passes it to the base so responses
        /// carry this type name.
        /// </summary>
        public static readonly string ClassName = typeof(SmartChaptersInfo).Name;

        /// <summary>
        /// Returned from both POST and PUT. Callers read state to tell whether a POST actually
        /// queued work.
        /// </summary>
        public SmartChaptersInfo() : base(ClassName) { }

        /// <summary>
        /// Reports the current progress of the smart chapters generation process.
        /// </summary>
        public SmartChaptersState state { get; set; }
    }
}
