using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A role that represents a system default role, without any option for an id. Usually used to
    /// check capabilities only.
    /// </summary>
    public class SystemDefaultRole : IRole
    {
        /// <summary>
        /// The system default role package, i.e. ADMINISTRATOR.
        /// </summary>
        [DataMember]
        public SystemDefaultRolePackage SystemDefault { get; private set; }

        /// <summary>
        /// The id of the role. Usually not set for checking capabilities, but needed for equality.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Initializes an instance of SystemDefaultRole with no Id.
        /// </summary>
        /// <param name="systemDefault">The system default role.</param>
        public SystemDefaultRole(SystemDefaultRolePackage systemDefault)
        {
            // Id is left as Guid.Empty, so this role can only be compared by its package.
            SystemDefault = systemDefault;
        }

        /// <summary>
        /// Initializes an instance of SystemDefaultRole with an Id.
        /// </summary>
        /// <param name="systemDefault">The system default role.</param>
        /// <param name="id">The id of the role.</param>
        public SystemDefaultRole(SystemDefaultRolePackage systemDefault, Guid id)
        {
            SystemDefault = systemDefault;
            Id = id;
        }

        /// <summary>
        /// Checks to see if a FullyQualifiedRole is equal to this IRole.
        /// </summary>
        /// <param name="fullyQualifiedRole">The FullyQualifiedRole that is being checked for equality.</param>
        /// <returns>True if the roles are equal, false otherwise.</returns>
        public bool IsEqual(FullyQualifiedRole fullyQualifiedRole)
        {
            // Compares only the package, so Id plays no part. A role with no package (null) never
            // matches, because a non-null value never equals null.
            return fullyQualifiedRole != null && SystemDefault == fullyQualifiedRole.SystemDefault;
        }
    }
}
