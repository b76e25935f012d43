using Talmevel.Data.Public.Attributes;
using Talmevel.Media;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a session multistream layout update
    /// </summary>
    public class SessionMultistreamLayoutUpdate
    {
        /// <summary>
        /// Gets or sets the VideoPodcastType (Layout).
        /// </summary>
        [PublicModelDocumentation("MultistreamLayout", Description = "The multistream layout for the session.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public VideoPodcastType videoPodcastType { get; set; }

        /// <summary>
        /// Gets or sets the VideoPodcastPreset.
        /// </summary>
        public VideoPodcastPreset? videoPodcastPreset { get; set; }
    }
}
