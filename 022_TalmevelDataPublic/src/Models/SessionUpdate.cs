using Talmevel.Data.Public.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a session update
    /// </summary>
    public class SessionUpdate
    {
        /// <summary>
        /// Gets or sets the name of the session.
        /// </summary>
        [PublicModelDocumentation("Name", Description = "The new name for the session.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the session.
        /// </summary>
        [PublicModelDocumentation("Description", Description = "The new description for the session.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the id of the folder to move this session to
        /// </summary>
        [PublicModelDocumentation("Folder", Description = "The id of the folder to move this session to.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? Folder { get; set; }
    }
}
