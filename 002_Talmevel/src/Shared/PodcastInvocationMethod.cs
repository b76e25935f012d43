namespace Talmevel.Shared
{
    /// <summary>
    /// How was a podcast invoked?
    /// </summary>
    public enum PodcastInvocationMethod
    {
        /// <summary>
        /// Download URL was used
        /// </summary>
        Download,

        /// <summary>
        /// Stream URL was used
        /// </summary>
        Stream,

        /// <summary>
        /// Embed URL was used
        /// </summary>
        Embed,

        /// <summary>
        /// Syndication URL was used
        /// </summary>
        Syndication,

        /// <summary>
        /// Stream URL in the browser as shared by a email link by user
        /// </summary>
        StreamInBrowser,

        /// <summary>
        /// External media URL was used on social media
        /// </summary>
        Social,
    }
}
