using System;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents the permission inputs used to 
    /// create permissions on objects in the system.
    /// </summary>
    public class PermissionCreate
    {
        /// <summary>
        /// Gets or sets id of the role to assign
        /// </summary>
        [PublicModelDocumentation("RoleId", Description = "Id of the role to assign to the user or group. Required when RoleType is null or None.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? RoleId { get; set; }

        /// <summary>
        /// Gets or sets the type of role to be created.
        /// </summary>
        [PublicModelDocumentation("RoleType", Description = "Type of the role to assign to the user or group. Required when RoleId is not set.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public BuiltInRoleType? RoleType { get; set; }

        /// <summary>
        /// Gets or sets id of the princiapl on which to assign a roleId
        /// </summary>
        [PublicModelDocumentation("PrincipalId", Description = "Id of the user or group to which the role is being assigned.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid PrincipalId { get; set; }

        /// <summary>
        /// Gets or sets type of principal to assign a role on
        /// </summary>
        [PublicModelDocumentation("PrincipalType", Description = "Type of principal, either a user or group.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public PrincipalType PrincipalType { get; set; }
    }
}
