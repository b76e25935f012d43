using Talmevel.Data.Public;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Folder access with an inherit-from-parent switch.
    /// </summary>
    public interface IFolderAccessItemRepository<TFolder> : IRepository<Guid, TFolder>
    {
        /// <summary>
        /// Updates whether this folder inherits its access from its parent.
        /// </summary>
        /// <param name="id">ID of the folder to update</param>
        /// <param name="value">Value to set the IsInheritingAccess field to</param>
        /// <param name="copyAccessIds">List of users whose access the user should retain if the folder
        ///         stops inheriting access.</param>
        /// <param name="context">Request context</param>
        /// <returns>ID of the updated folder</returns>
        RepositoryItemResult<TFolder> UpdateIsInheritingAccess(Guid id, bool value, IEnumerable<Guid> copyAccessIds, RepositoryRequestContext context);
    }
}
