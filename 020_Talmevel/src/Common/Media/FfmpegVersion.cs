namespace Talmevel.Common.Media
{
    /// <summary>
    /// Describes the different invocations of ffmpeg used in MBR
    /// </summary>
    public enum FfmpegVersion
    {
        /// <summary>
        /// ffmpeg 4.2.2 built by Talmevel (different than Standard)
        /// </summary>
        Standard4_2_2,
        /// <summary>
        /// ffmpeg 4.3.2 built by Talmevel
        /// </summary>
        Talmevel4_3_2,
        /// <summary>
        /// ffmpeg 4.4.1 built by upstream
        /// </summary>
        Standard4_4_1,
        /// <summary>
        /// ffmpeg 4.4.1 built by Talmevel
        /// </summary>
        Talmevel4_4_1,
    }
}
