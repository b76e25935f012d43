namespace Talmevel.Media.Common.Encoding
{
    /// <summary>
    /// Video Quality Level for a specific encode
    /// </summary>
    public class VideoQualityLevel : EncodeQualityLevel
    {
        /// <summary>
        /// Create a video quality level with given bitrate and number of pixels
        /// </summary>
        /// <param name="bitrate">Target bitrate of the associated encode</param>
        /// <param name="pixelCount">Pixel count the associated encode</param>
        public VideoQualityLevel(int bitrate, int pixelCount) : base(bitrate)
        {
            PixelCount = pixelCount;
        }

        /// <summary>
        /// Pixel count the associated encode
        /// </summary>
        public int PixelCount { get; set; }
    }
}
