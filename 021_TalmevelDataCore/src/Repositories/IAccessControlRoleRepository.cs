/*
 * Declares data access for access-control roles: creating, reading, updating and deleting roles,
 * and listing capabilities. Every method takes a RepositoryRequestContext and returns its payload
 * inside a RepositoryItemResult, so callers check that wrapper rather than receiving the role
 * directly.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;

    public interface IAccessControlRoleRepository
    {
        RepositoryItemResult<FullyQualifiedRoleWithCapabilities> Create(RoleCreateData role, RepositoryRequestContext context);

        /// <summary>
        /// Takes an array of role ids and returns an array of roles with their capabilities, so one
        /// call covers several roles.
        /// </summary>
        RepositoryItemResult<FullyQualifiedRoleWithCapabilities[]> Delete(IdRole[] roles, RepositoryRequestContext context);

        RepositoryItemResult<Capability[]> GetCapabilities(RepositoryRequestContext context);

        RepositoryItemResult<FullyQualifiedRoleWithCapabilities[]> Read(RepositoryRequestContext context);

        /// <summary>
        /// This overload is scoped to one securable, and includeHiddenRoles is a flag the caller
        /// chooses.
        /// </summary>
        RepositoryItemResult<FullyQualifiedRoleWithCapabilities[]> Read(
            ISecurable securable,
            bool includeHiddenRoles,
            RepositoryRequestContext context
        );

        /// <summary>
        /// Keyed by a single Guid, this overload returns one role rather than an array.
        /// </summary>
        RepositoryItemResult<FullyQualifiedRoleWithCapabilities> Read(Guid id, RepositoryRequestContext context);

        RepositoryItemResult<FullyQualifiedRoleWithCapabilities> Update(
            RoleUpdateData role,
            RepositoryRequestContext context
        );
    }
}
