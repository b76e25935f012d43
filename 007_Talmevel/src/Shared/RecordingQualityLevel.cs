using Talmevel.Data;

namespace Talmevel.Shared
{
    /// <summary>
    /// One named recording quality: the picture size, frame rate and bitrates a recorder records a stream with.
    /// </summary>
    public class RecordingQualityLevel
    {
        public RecordingQualityLevel(string resolutionName, Resolution resolution, int frameRate, int bitrateVideo, int bitrateAudio, int mbrCount)
        {
            this.ResolutionName = resolutionName;
            this.Resolution = resolution;
            this.FrameRate = frameRate;
            this.BitrateVideo = bitrateVideo;
            this.BitrateAudio = bitrateAudio;
            this.MBRCount = mbrCount;
        }

        /// <summary>
        /// The name shown for the level, e.g. "720p".
        /// </summary>
        public string ResolutionName { get; }

        /// <summary>
        /// The picture size (its value is the pixel count).
        /// </summary>
        public Resolution Resolution { get; }

        /// <summary>
        /// Frames per second.
        /// </summary>
        public int FrameRate { get; }

        /// <summary>
        /// Video bits per second.
        /// </summary>
        public int BitrateVideo { get; }

        /// <summary>
        /// Audio bits per second (0 for a stream without audio).
        /// </summary>
        public int BitrateAudio { get; }

        /// <summary>
        /// How many bitrates the stream is encoded at.
        /// </summary>
        public int MBRCount { get; }
    }
}
