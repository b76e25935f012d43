using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents the permission inputs used to 
    /// remove permissions from objects in the system.
    /// </summary>
    public class PermissionDelete
    {
        /// <summary>
        /// Gets or sets id of the role to remove
        /// </summary>
        [PublicModelDocumentation("RoleId", Description = "Id of the role to remove from the user or group. Required when RoleType is null or None.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? RoleId { get; set; }

        /// <summary>
        /// Gets or sets type of role to remove
        /// </summary>
        [PublicModelDocumentation("RoleType", Description = "Type of the role to remove from the user or group. Required when RoleId is null.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public BuiltInRoleType? RoleType { get; set; }

        /// <summary>
        /// Gets or sets id of the principal from which to remove the role
        /// </summary>
        [PublicModelDocumentation("PrincipalId", Description = "Id of the user or group from which the role is being removed.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid PrincipalId { get; set; }

        /// <summary>
        /// Gets or sets type of principal to remove permission from
        /// </summary>
        [PublicModelDocumentation("PrincipalType", Description = "Type of principal, either a user or group.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [JsonConverter(typeof(StringEnumConverter))]
        public PrincipalType PrincipalType { get; set; }
    }
}
