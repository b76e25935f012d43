using System;
using System.Diagnostics.CodeAnalysis;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    ///  Represents a model for updating the details of an existing playlist.
    /// </summary>
    public class PlaylistUpdate
    {
        /// <summary>
        /// Gets or sets the new name of the playlist to be updated.
        /// </summary>
        [PublicModelDocumentation("Name", Description = "The new name for the playlist.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the new description for the playlist.
        /// </summary>
        [PublicModelDocumentation("Description", Description = "The new description for the playlist.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the new folder to move this playlist to.
        /// If null, the playlist will not be moved.
        /// </summary>
        [PublicModelDocumentation("Folder", Description = "The id of the folder to move this playlist to.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? Folder { get; set; }
    }
}
