namespace Talmevel.Media.Common.Encoding
{
    /// <summary>
    /// Quality Level for a specific encode
    /// </summary>
    public class EncodeQualityLevel
    {
        /// <summary>
        /// Creates an encode quality level with the given bitrate
        /// </summary>
        /// <param name="bitrate">target bitrate</param>
        public EncodeQualityLevel(int bitrate)
        {
            // The bitrate is in bits per second, as computed by BitrateUtil.
            Bitrate = bitrate;
        }

        /// <summary>
        /// Target bitrate of the stream
        /// </summary>
        public int Bitrate { get; set; }
    }
}
