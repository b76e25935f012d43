namespace Talmevel.Media.Thumbnailing
{
    /// <summary>
    /// Thumbnail accuracy mode.
    /// </summary>
    public enum ThumbnailAccuracy
    {
        /// <summary>
        /// Scale the video frames to a thumbnail size.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Extract frames at the original resolution.
        /// </summary>
        Lossless = 1
    }
}
