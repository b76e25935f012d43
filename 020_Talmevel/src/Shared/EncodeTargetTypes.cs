namespace Talmevel.Shared
{
    /// <summary>
    /// The aliases of target extensions, for understanding the intent behind an encode/representation
    /// </summary>
    public static class EncodeTargetTypes
    {
        /// <summary>
        /// The canonical type of the PodcastLegacy encode.
        /// </summary>
        public static readonly MediaFileType PodcastLegacyFileType = MediaFileType.mp4;

        /// <summary>
        /// The canonical type of the VideoDownloadPodcast encode.
        /// </summary>
        public static readonly MediaFileType VideoDownloadPodcastFileType = MediaFileType.mp4;

        /// <summary>
        /// The canonical type of the VideoStreamingPodcast encode.
        /// </summary>
        public static readonly MediaFileType VideoStreamingPodcastFileType = MediaFileType.hls;

        /// <summary>
        /// The canonical type of the TabletLegacy encode.
        /// </summary>
        public static readonly MediaFileType TabletLegacyFileType = MediaFileType.mp4;

        /// <summary>
        /// The canonical type of the VideoDownloadTablet encode.
        /// </summary>
        public static readonly MediaFileType VideoDownloadTabletFileType = MediaFileType.mp4;

        /// <summary>
        /// The canonical type of the VideoStreamingTablet encode.
        /// </summary>
        public static readonly MediaFileType VideoStreamingTabletFileType = MediaFileType.hls;
        
        /// <summary>
        /// The canonical type of the Audio Podcast encode.
        /// </summary>
        public static readonly MediaFileType AudioPodcastFileType = MediaFileType.mp4;

        /// <summary>
        /// The canonical type of the legacy Audio Podcast encode.
        /// </summary>
        public static readonly MediaFileType LegacyAudioPodcastFileType = MediaFileType.mp3;
    }
}
