namespace Talmevel.Media
{
    /// <summary>
    /// Stores bitrate and pixel count for video quality level.
    /// </summary>
    public class VideoQualityLevel : EncodeQualityLevel
    {
        /// <summary>
        /// Holds total pixels, not width or height; 1280 by 720 gives 921600.
        /// </summary>
        private int m_iPixelCount;

        /// <summary>
        /// Construct new object
        /// </summary>
        /// <param name="f_iBitrate">Bits per second</param>
        /// <param name="f_iPixelCount">size of video in pixels</param>
        public VideoQualityLevel(int f_iBitrate, int f_iPixelCount)
            : base(f_iBitrate)
        {
            // Bitrate goes to the base constructor first; neither value is validated, so zero or
            // negative counts pass through.
            m_iPixelCount = f_iPixelCount;
        }

        /// <summary>
        /// stores pixel count for given video quality
        /// </summary>
        public int PixelCount
        {
            get
            {
                return m_iPixelCount;
            }
            set
            {
                m_iPixelCount = value;
            }
        }
    }
}
