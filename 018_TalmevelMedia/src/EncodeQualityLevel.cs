namespace Talmevel.Media
{
    /// <summary>
    /// Stores bitrate for video or audio quality level.
    /// </summary>
    public class EncodeQualityLevel
    {
        /// <summary>
        /// No range check is made here or in the setter, so zero or negative bitrates are stored as
        /// given.
        /// </summary>
        private int m_iBitrate;

        /// <summary>
        /// Construct new object
        /// </summary>
        /// <param name="f_iBitrate">Bits per second</param>
        public EncodeQualityLevel(int f_iBitrate)
        {
            m_iBitrate = f_iBitrate;
        }

        /// <summary>
        /// Stores bitrate for given encode quality level
        /// </summary>
        public int Bitrate
        {
            get
            {
                return m_iBitrate;
            }
            // Instances are mutable, so a level shared between settings changes for all holders.
            set
            {
                m_iBitrate = value;
            }
        }
    }
}
