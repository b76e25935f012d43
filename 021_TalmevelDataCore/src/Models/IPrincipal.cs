using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a principal that has a specific permission to a securable.
    /// A principle can be a user, a group(popular or custom).
    /// </summary>
    public interface IPrincipal   
    {
        /// <summary>
        /// The ID of the Principal.
        /// userid for users, SessionGroupId for group.
        /// </summary>
        Guid? Id { get; set; }

        /// <summary>
        /// The Type of the Principal.
        /// </summary>
        PrincipalType Type { get; }

        /// <summary>
        /// Check if this principal is the same principal as in the groupPrincipal
        /// </summary>
        /// <param name="groupPrincipal">Group Principal to compare with</param>
        /// <returns></returns>
        bool IsEqual(FullyQualifiedGroupPrincipal groupPrincipal);

        /// <summary>
        /// Check if this principal is the same principal as in the userPrincipal
        /// </summary>
        /// <param name="userPrincipal">User Principal to compare with</param>
        /// <returns></returns>
        bool IsEqual(FullyQualifiedUserPrincipal userPrincipal);
    }
}
