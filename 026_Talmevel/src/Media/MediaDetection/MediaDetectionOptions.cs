/*
 * Detection settings passed to IMediaDetector: a detection mode, which is Standard unless given,
 * and whether to gather keyframe times, which only the two-argument constructor turns on.
 */
namespace Talmevel.Media.MediaDetection
{
    public class MediaDetectionOptions
    {
        public MediaDetectionMode Mode { get; protected set; } = MediaDetectionMode.Standard;
        public bool GatherKeyframeTimes { get; protected set; }

        /// <summary>
        /// Each access builds a new instance, so these presets are never shared.
        /// </summary>
        public static MediaDetectionOptions FrameInspection => new MediaDetectionOptions(MediaDetectionMode.FrameInspection);
        public static MediaDetectionOptions HeaderOnly => new MediaDetectionOptions(MediaDetectionMode.HeaderOnly);
        public static MediaDetectionOptions Standard => new MediaDetectionOptions(MediaDetectionMode.Standard);

        public MediaDetectionOptions()
        {
        }

        public MediaDetectionOptions(MediaDetectionMode mode)
        {
            Mode = mode;
        }

        public MediaDetectionOptions(MediaDetectionMode mode, bool keyTimes)
        {
            Mode = mode;
            GatherKeyframeTimes = keyTimes;
        }
    }
}
