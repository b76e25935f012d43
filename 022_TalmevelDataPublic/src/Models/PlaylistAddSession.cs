using System;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a model to add an existing Session to an existing playlist. 
    /// </summary>
    public class PlaylistAddSession
    {
        /// <summary>
        /// Gets or sets the id of the session
        /// </summary>
        [PublicModelDocumentation("SessionId", Description = "The id of the session to add to this playlist.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets or sets the index in which to insert the item to the playlist.
        /// </summary>
        [PublicModelDocumentation("Index", Description = "The index to insert the item at (starting with 0 as the beginning of the list). If this is not specified, the session will be added to the end.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public int? Index { get; set; }
    }
}
