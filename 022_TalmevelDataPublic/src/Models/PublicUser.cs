using System;

using NJsonSchema.Annotations;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes a PublicUser. PROC_ExternalAPI_GetUserInformation
    /// </summary>
    [PublicApiModel(PropertyVisibility.PublicAllowed)]
    [JsonSchema(Name = "User")]
    public class PublicUser
    {
        /// <summary>
        /// Gets or sets the user's unique ID.
        /// </summary>
        [PublicModelDocumentation("Id", Description = "The id of the user.")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets username.
        /// </summary>
        [PublicModelDocumentation("Username", Description = "The username for this user.")]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string Username { get; set; }
    }
}
