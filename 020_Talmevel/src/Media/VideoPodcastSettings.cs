using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Media
{
    /// <summary>
    /// Specifies settings for creating an audio video podcast
    /// </summary>
    public struct VideoPodcastSettings
    {
        /// <summary>
        /// Canvas size of the output frame, used together with the scale factors below.
        /// </summary>
        public int canvasWidth;
        public int canvasHeight;

        /// <summary>
        /// Scale is relative to actual video size.
        /// Value of 2 means that video will be stretched to 2x size, etc.
        /// </summary>
        public uint pipScaleFactorX;
        public uint pipScaleFactorY;

        /// <summary>
        /// Selects the layout that the remaining fields apply to.
        /// </summary>
        public VideoPodcastType type;

        /// <summary>
        /// Video bitrate in bps
        /// </summary>
        public uint bitrateVideo;

        /// <summary>
        /// Audio bitrate in bps
        /// </summary>
        public uint bitrateAudio;

        /// <summary>
        /// Frames per second as a double, so fractional rates can be represented.
        /// </summary>
        public double fps;
    }
}
