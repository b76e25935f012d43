namespace Talmevel.Data
{
    /// <summary>
    /// Different options that can be requested for MBR content.
    /// </summary>
    public enum MBRBitrate
    {
        /// <summary>
        /// Auto is 0, so an unset request falls back to automatic bitrate selection.
        /// </summary>
        Auto = 0,
        Medium = 1,
        High = 2
    }
}
