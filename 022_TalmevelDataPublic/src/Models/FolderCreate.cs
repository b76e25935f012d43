using System;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for creating a folder.
    /// </summary>
    public class FolderCreate
    {
        /// <summary>
        /// Name of the folder
        /// </summary>
        [PublicModelDocumentation("Name", Description = "The name of the new folder.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Name { get; set; }

        /// <summary>
        /// Folder description
        /// </summary>
        [PublicModelDocumentation("Description", Description = "The description of the new folder.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Description { get; set; }

        /// <summary>
        /// Parent Folder public Id
        /// </summary>
        [PublicModelDocumentation("Parent", Description = "Optional Id of the parent folder to create this under. The folder must already exist, and you must have create permission on the target folder.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? Parent { get; set; }
    }
}
