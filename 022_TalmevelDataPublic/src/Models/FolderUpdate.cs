using System;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for updating a folder.
    /// Update folder will return a FolderCreate for the folder that was updated.
    /// </summary>
    public class FolderUpdate
    {
        /// <summary>
        /// Name of the folder
        /// </summary>
        [PublicModelDocumentation("Name", Description = "The new name for the folder.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Name { get; set; }

        /// <summary>
        /// Folder description
        /// </summary>
        [PublicModelDocumentation("Description", Description = "The new description for the folder.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Description { get; set; }
        
        /// <summary>
        /// Parent Folder public Id     
        /// </summary>
        [PublicModelDocumentation("Parent", Description = "The Id of the folder to move this to. The folder must already exist, and you must have create permission on the target folder.\nTo move to a top level folder, set this to \"00000000-0000-0000-0000-000000000000\"")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? Parent { get; set; }
    }
}
