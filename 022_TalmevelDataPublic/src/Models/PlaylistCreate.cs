using System;
using System.Diagnostics.CodeAnalysis;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a preset for creating playlists and their contents
    /// </summary>
    public class PlaylistCreate
    {
        /// <summary>
        /// Gets or sets the name of the playlist to be created.
        /// </summary>
        [PublicModelDocumentation("Name", Description = "The name of the playlist.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description for the playlist
        /// </summary>
        [PublicModelDocumentation("Description", Description = "An optional description for the playlist.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the folder to create this playlist in
        /// </summary>
        [PublicModelDocumentation("FolderId", Description = "The folder to add this playlist to.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid FolderId { get; set; }

        /// <summary>
        /// Gets or sets the list of Sessions to add to this playlist.
        /// The playlist order will be set based on the order of this array.
        /// </summary>
        [PublicModelDocumentation("Sessions", Description = "A list of session IDs to add to this playlist. They will be added in order.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid[] Sessions { get; set; }
    }
}
