using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A model containing the URLs to various session resources
    /// </summary>
    [PublicApiModel(PropertyVisibility.PublicAllowed)]
    public class SessionUrls
    {
        /// <summary>
        /// URL to access session in an active Talmevel session
        /// </summary>
        [PublicModelDocumentation("ViewerUrl", Description = "The URL to view this session in Talmevel")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string ViewerUrl { get; set; }
        /// <summary>
        /// URL provided by a Talmevel installation that can be used to embed this session in a web page
        /// </summary>
        [PublicModelDocumentation("EmbedUrl", Description = "The URL to an embedded version of this session")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string EmbedUrl { get; set; }
        /// <summary>
        /// URL to modify how this session is shared
        /// </summary>
        [PublicModelDocumentation("ShareUrl", Description = "The URL to change how this session is shared. May be blank if permission is not granted.")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string ShareSettingsUrl { get; set; }
        /// <summary>
        /// URL to download session
        /// </summary>
        [PublicModelDocumentation("DownloadUrl", Description = 
            "The URL to download this session. This URL is intended for one-time download only, and is not appropriate for direct streaming or playback. May be blank if not allowed.")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string DownloadUrl { get; set; }
        /// <summary>
        /// URL to download caption file
        /// </summary>
        [PublicModelDocumentation("CaptionDownloadUrl", Description = "The URL to download captions for this session, if available.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string CaptionDownloadUrl { get; set; }
        /// <summary>
        /// URL for editing session in Talmevel
        /// </summary>
        [PublicModelDocumentation("EditorUrl", Description = "The URL to edit this session in Talmevel, if you are a creator.")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string EditorUrl { get; set; }
        /// <summary>
        /// A URL to retrieve the thumbnail for session
        /// </summary>
        [PublicModelDocumentation("ThumbnailUrl", Description = "The URL to retrieve the thumbnail for this session")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string ThumbnailUrl { get; set; }
    }
}
