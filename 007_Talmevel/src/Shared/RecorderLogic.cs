namespace Talmevel.Shared
{
    /// <summary>
    /// The recorder's quality choices as numbered levels (0 is no level, for settings that match none).
    /// </summary>
    public static class RecorderLogic
    {
        /// <summary>
        /// The primary stream's levels (RecordingQualityConstants.Primary*).
        /// </summary>
        public enum PrimaryStreamMediaQuality
        {
            Quality240p = 1,
            Quality576p,
            Quality600p,
            Quality720p,
            Quality1080p,
            Quality1080p60
        }

        /// <summary>
        /// The secondary stream's levels (RecordingQualityConstants.Secondary*).
        /// </summary>
        public enum SecondaryStreamMediaQuality
        {
            Quality480p = 1,
            Quality640p,
            Quality720p,
            Quality1024p,
            Quality1024p4,
            Quality1024p8,
            Quality1024p12,
            Quality1080p15,
            Quality1080p30
        }
    }
}
