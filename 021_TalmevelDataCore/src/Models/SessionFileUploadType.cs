/*
 * Kinds of uploaded session files. Every member has an explicit value, so reordering never
 * renumbers them, and Unknown is the default.
 */
namespace Talmevel.Data.Core.Models
{
    public enum SessionFileUploadType
    {
        Unknown = 0,

        Audio = 1,
        PrimaryAudio = 2,
        PrimaryVideo = 3,
        SecondaryVideo = 4,
        ScreenVideo = 5,

        SlideImage = 6,
        SlideThumbnail = 7,
        PowerPoint = 8,

        Histogram = 9
    }
}
