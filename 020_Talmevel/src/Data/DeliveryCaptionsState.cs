namespace Talmevel.Data
{
    /// <summary>
    /// This enum supports communication of the state of captions for a video
    /// </summary>
    public enum DeliveryCaptionsState
    {
        /// <summary>
        /// 0 means no captions, the default value.
        /// </summary>
        NoCaptions = 0,
        StaleCaptions = 1,
        VideoPodcastEmbeddedCaptionsOnly = 2,
    }
}
