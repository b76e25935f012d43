using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a Securable, a resource for which the permission can be given to a user.
    /// A securable can be a session, a session group.
    /// </summary>
    public interface ISecurable
    {
        /// <summary>
        /// Securable ID.
        /// SessionPublicId for sessions and SessionGroupId for groups.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The securable type.
        /// </summary>
        SecurableType Type { get; }
    }
}
