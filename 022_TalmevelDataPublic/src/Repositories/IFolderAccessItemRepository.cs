namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Represents a repository for CRUD operations on FolderAccessItems.
    /// </summary>
    public interface IFolderAccessItemRepository : 
        IRepositoryQuery<FolderAccessItem, PagingParameters, AccessItemFilter>,
        IRepository<System.Guid, FolderAccessItem>
    {
        /// <summary>
        /// Only update is_inheriting_access in AccessItems.
        /// </summary>
        /// <param name="id">ID of the FolderAccessItem to update.</param>
        /// <param name="value">The value of is_inheriting_access to set.</param>
        /// <param name="copyAllAccess">
        /// Whether to copy all inherited access in addition to setting is_inheriting access.
        /// </param>
        /// <param name="context">The repository context.</param>
        /// <returns>The ID of the FolderAccessItem that had is_inheriting_access updated.</returns>
        RepositoryItemResult<FolderAccessItem> UpdateIsInheritingAccess(Guid id, bool value, bool copyAllAccess, RepositoryRequestContext context);
    }
}
