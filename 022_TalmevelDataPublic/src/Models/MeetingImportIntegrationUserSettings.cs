using System;
using NJsonSchema.Annotations;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A collection of Meeting Import Settings for an Integration User such as Zoom Desktop Client
    /// </summary>
    public class MeetingImportIntegrationUserSettings
    {
        /// <summary>
        /// PublicId of the folder the user has opted to put import into for the Integration such as Zoom Desktop Client
        /// </summary>
        public Guid? MeetingImportFolderPublicId { get; set; }
    }
}
