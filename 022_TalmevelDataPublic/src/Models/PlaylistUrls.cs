namespace Talmevel.Data.Public.Models
{
    using Talmevel.Data.Public.Attributes;


    /// <summary>
    /// Represents model holding several Playlist URLs available via Public API.  
    /// </summary>
    [PublicApiModel(PropertyVisibility.PublicAllowed)]
    public class PlaylistUrls
    {
        /// <summary>
        /// Properties on this type are marked PublicOnly, so the URLs are meant to be filled only
        /// for public API responses.
        /// </summary>
        public PlaylistUrls()
        { }

        /// <summary>
        /// Gets or sets URL that allows to access playlist in Talmevel user interface.
        /// </summary>
        [PublicModelDocumentation("ViewerUrl", Description = "The URL to view this playlist in Talmevel")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string ViewerUrl { get; set; }

        /// <summary>
        /// Gets or sets URL leading to an embedable version of playlist designed to be used in iframe HTML element.
        /// </summary>
        [PublicModelDocumentation("EmbedUrl", Description = "The URL to an embedded version of this playlist")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string EmbedUrl { get; set; }

        /// <summary>
        /// Gets or sets URL where to retrieve playlist thumbnail as an image.
        /// </summary>
        [PublicModelDocumentation("ThumbnailUrl", Description = "The URL to retrieve the thumbnail for this playlist")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string ThumbnailUrl { get; set; }
    }
}
