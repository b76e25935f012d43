/*
 * Classifies event target kinds with boolean predicates: whether a kind needs a stream, can be
 * edited by viewers, uses the data field, or provides thumbnails. Each predicate is a switch that
 * lists the kinds returning true, and any enum value not listed returns false. A kind must
 * therefore appear in every list where it belongs.
 */
using Newtonsoft.Json;

namespace Talmevel.Data
{
    public static class EventTargetTypeExtensions
    {
        public static bool RequiresStream(this EventTargetType targetType)
        {
            switch (targetType)
            {
                // The three transcript kinds are also in UsesDataField and VideoThumbnail is also
                // in ProvidesThumbnails, so one kind can satisfy several predicates at once.
                case EventTargetType.ObjectVideo:
                case EventTargetType.Transcript:
                case EventTargetType.MachineTranscript:
                case EventTargetType.UserCreatedTranscript:
                case EventTargetType.Primary:
                case EventTargetType.OcrOutput:
                case EventTargetType.VideoThumbnail:
                    return true;
                default: return false;
            }
        }


        public static bool EditableByViewers(this EventTargetType targetType)
        {
            switch (targetType)
            {
                // These four kinds are the only ones viewers may edit, and none of them appears in
                // RequiresStream.
                case EventTargetType.Bookmarks:
                case EventTargetType.Comments:
                case EventTargetType.Notes:
                case EventTargetType.Questions:
                    return true;
                default: return false;
            }
        }

        public static bool UsesDataField(this EventTargetType targetType)
        {
            switch (targetType)
            {
                // Only the transcript kinds use the data field; ObjectVideo, Primary and the other
                // stream-requiring kinds do not.
                case EventTargetType.Transcript:
                case EventTargetType.MachineTranscript:
                case EventTargetType.UserCreatedTranscript:
                    return true;
                default: return false;
            }
        }

        /// <summary>
        /// Returns true for the target kinds whose events carry a picture of the content (slides and thumbnails).
        /// </summary>
        public static bool ProvidesThumbnails(this EventTargetType targetType)
        {
            switch (targetType)
            {
                case EventTargetType.PowerPoint:
                case EventTargetType.Slide:
                case EventTargetType.SlideImage:
                case EventTargetType.VideoThumbnail:
                case EventTargetType.DeliveryThumbnail:
                case EventTargetType.Thumbnail:
                    return true;
                default: return false;
            }
        }
    }
}
