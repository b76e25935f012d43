using Newtonsoft.Json;
using NJsonSchema.Annotations;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A collection of urls that perform actions or show information on a folder
    /// </summary>
    public class FolderUrls
    {
        /// <summary>
        /// URL where users can view the folder
        /// </summary>
        [PublicModelDocumentation("FolderUrl", Description = "The URL to open this folder in Talmevel")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string FolderUrl { get; set; }

        /// <summary>
        /// URL where users can view an embedded version of the folder
        /// </summary>
        [PublicModelDocumentation("EmbedUrl", Description = "The URL to an embedded version of this folder")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string EmbedUrl { get; set; }

        /// <summary>
        /// URL where users can modify who can access the folder, or null if the user cannot see this page.
        /// </summary>
        [PublicModelDocumentation("ShareSettingsUrl", Description = "The URL to change how this folder is shared. May be blank if permission is not granted.")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string ShareSettingsUrl { get; set; }
    }
}
