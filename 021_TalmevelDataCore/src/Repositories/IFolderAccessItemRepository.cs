/*
 * Declares storage for folder access items keyed by Guid, with inherited query and repository
 * contracts, and adds a change to whether a folder inherits access.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;

    /// <summary>
    /// Interface for folder access item repository
    /// </summary>
    public interface IFolderAccessItemRepository : IRepositoryQuery<SessionGroupAccessItem, PagingOptions, AccessItemFilter>, IRepository<Guid, SessionGroupAccessItem>
    {
        /// <summary>
        /// copyAllAccess is passed as a separate flag next to the new inheriting value, and the
        /// updated access item is returned.
        /// </summary>
        RepositoryItemResult<SessionGroupAccessItem> UpdateIsInheritingAccess(Guid id, bool value, bool copyAllAccess, RepositoryRequestContext context);
    }
}
