using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a Permission set.
    /// </summary>
    public class Permission
    {
        /// <summary>
        /// Gets or sets value indicating if the permissions are inherited
        /// </summary>
        [PublicModelDocumentation("IsInherited", Description = "Indicates whether or not the permission is inherited.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public bool IsInherited { get; set; }

        /// <summary>
        /// Gets or sets principal to which the permission applies
        /// </summary>
        [PublicModelDocumentation("Principal", Description = "The principal, either a user or group, to which the role is assigned.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Principal Principal { get; set; }

        /// <summary>
        /// Gets or sets role assigned to the principal
        /// </summary>
        [PublicModelDocumentation("Role", Description = "The role assigned to the principal.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Role Role { get; set; }
    }
}
