namespace Talmevel.Shared
{
    /// <summary>
    /// Represents the computed state of Smart Chapters v2 for a video
    /// </summary>
    public enum SmartChaptersState
    {
        /// <summary>
        /// NotProcessed is 0, the default, so a video whose state was never set reads as
        /// NotProcessed.
        /// </summary>
        NotProcessed,
        Processing,
        Available,
        NoSmartChapters
    }
}
