namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Represents a repository for CRUD operations on permissions.
    /// </summary>
    public interface IPermissionRepository
    {
        /// <summary>
        /// Gets the permissions on a securable.
        /// </summary>
        /// <param name="securableId">The ID of the securable.</param>
        /// <param name="securableType">The type of of securable.</param>
        /// <param name="pageNumber">page number of which to start querying off of.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The query result.</returns>
        RepositoryQueryResult<Permission> GetPermissions(System.Guid securableId, SecurableType securableType, int pageNumber, RepositoryRequestContext context);

        /// <summary>
        /// Grant a permission.
        /// </summary>
        /// <param name="securableId">The ID of the securable.</param>
        /// <param name="securableType">The type of of securable.</param>
        /// <param name="permissionCreate">The permission to create.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The created permission.</returns>
        RepositoryItemResult<Permission> GrantPermission(System.Guid securableId, SecurableType securableType, PermissionCreate permissionCreate, RepositoryRequestContext context);

        /// <summary>
        /// Revoke a permission.
        /// </summary>
        /// <param name="securableId">The ID of the securable.</param>
        /// <param name="securableType">The type of of securable.</param>
        /// <param name="permissionDelete">The permission to revoke.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The deleted permission.</returns>
        RepositoryItemResult<PermissionDelete> RemovePermission(System.Guid securableId, SecurableType securableType, PermissionDelete permissionDelete, RepositoryRequestContext context);
    }
}
