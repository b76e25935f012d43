using System.Diagnostics.CodeAnalysis;
using Talmevel.Data;

namespace Talmevel.Network
{
    /// <summary>
    /// Global enums used in page requests and administration services.
    /// </summary>
    public enum SessionFileType
    {
        /// <summary>
        /// Means we're asking for a file that we don't have and don't recognize.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The following overlap with the StreamType enum
        /// </summary>
        Audio = 1,

        /// <summary>
        /// Values 1 to 5 line up with StreamType numbers, so they must not change on their own.
        /// </summary>
        PrimaryAudio = 2,

        /// <summary>
        /// Means we're asking for the primary video.
        /// </summary>
        PrimaryVideo = 3,

        /// <summary>
        /// Means we're asking for the second video.
        /// </summary>
        SecondaryVideo = 4,

        /// <summary>
        /// Means we're asking for the screen video.
        /// </summary>
        ScreenVideo = 5,

        /// <summary>
        /// Means we're asking for a session slide. Note the file range
        /// in this case MUST be valid, and are 1-based indexing (how PPTs are identified)
        /// </summary>
        SlideImage = 6,

        /// <summary>
        /// Means we're asking for a session slide thumbnail. Note the file range
        /// in this case MUST be valid, and are 1-based indexing (how PPTs are identified)
        /// </summary>
        SlideThumbnail = 7,

        /// <summary>
        /// Means we're asking for the PPT.
        /// </summary>
        PowerPoint = 8,

        /// <summary>
        /// Means we're asking for the "histogram data" file.
        /// Histogram data.
        /// </summary>
        Histogram = 9,

        /// <summary>
        /// log file for the uploaded file, used by Talmevellink
        /// </summary>
        Log = 10
    }
}
