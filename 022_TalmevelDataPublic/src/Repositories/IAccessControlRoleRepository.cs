namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Defines the CRUD operations supported on the access control role data.
    /// </summary>
    public interface IAccessControlRoleRepository
    {
        /// <summary>
        /// Create a new role.
        /// </summary>
        /// <param name="role">The role to create.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The new role.</returns>
        RepositoryItemResult<Role> Create(Role role, RepositoryRequestContext context);

        /// <summary>
        /// Delete roles.
        /// </summary>
        /// <param name="roles">The roles to delete.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The deleted roles.</returns>
        RepositoryItemResult<Role[]> Delete(Role[] roles, RepositoryRequestContext context);

        /// <summary>
        /// Read all capabilities.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <returns>The capabilities.</returns>
        RepositoryItemResult<Capability[]> GetCapabilities(RepositoryRequestContext context);

        /// <summary>
        /// Read all roles.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <returns>The roles.</returns>
        RepositoryItemResult<Role[]> Read(RepositoryRequestContext context);

        /// <summary>
        /// Read roles for a securable.
        /// </summary>
        /// <param name="securable">The securable to read roles for.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The roles.</returns>
        RepositoryItemResult<Role[]> Read(Securable securable, RepositoryRequestContext context);

        /// <summary>
        /// Read a single role.
        /// </summary>
        /// <param name="id">The ID of the role.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The role.</returns>
        RepositoryItemResult<Role> Read(System.Guid id, RepositoryRequestContext context);

        /// <summary>
        /// Update a role.
        /// </summary>
        /// <param name="role">The role to update.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The updated role.</returns>
        RepositoryItemResult<Role> Update(Role role, RepositoryRequestContext context);
    }
}
