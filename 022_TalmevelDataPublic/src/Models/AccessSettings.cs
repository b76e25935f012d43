using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// The user-level access settings for a particular resource.
    /// </summary>
    public class AccessSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether the access settings are inherited.
        /// </summary>
        [PublicModelDocumentation(
           "IsInherited",
           Description = "Indicates whether or not the access settings are inherited.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public bool IsInherited { get; set; }

        /// <summary>
        /// Gets or sets the level of access for the user for the resource the access settings are attached to.
        /// </summary>
        [PublicModelDocumentation(
           "Level",
           Description = "Indicates the level of access set for this item.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [JsonConverter(typeof(StringEnumConverter))]
        public AccessLevel Level { get; set; }
    }
}
