using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents the settings of zoom integration in the personal settings page
    /// Note: ZoomImportFolderPublicId = null <=> no autosync
    /// </summary>
    public class ZoomIntegrationUserSettings
    {
        /// <summary>
        /// Gets or sets the public id of the zoom import folder
        /// </summary>
        public Guid? ZoomImportFolderPublicId { get; set; }
    }
}
