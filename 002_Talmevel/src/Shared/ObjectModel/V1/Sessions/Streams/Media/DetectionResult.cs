using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media
{
    /// <summary>
    /// Result of a media validity check - typically broken files from recorders or media issues with jobs
    /// </summary>
    [DataContract]
    public enum DetectionResult
    {
        /// <summary>
        /// File has yet to be checked (default)
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// Media file appears to be valid
        /// </summary>
        [EnumMember]
        Valid,

        /// <summary>
        /// Media file appears to be invalid or broken (unplayable)
        /// </summary>
        [EnumMember]
        Invalid
    }
}
