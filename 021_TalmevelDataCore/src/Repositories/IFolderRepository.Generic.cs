using System;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Folder repository with per-user personal folders.
    /// </summary>
    public interface IFolderRepository<TFolder> : IRepository<Guid, TFolder>
    {
        /// <summary>
        /// Gets my folder, ie. the folder where the requesting user's personal
        /// recordings are kept.
        /// </summary>
        /// <returns>My folder</returns>
        RepositoryItemResult<TFolder> GetMyFolder(RepositoryRequestContext context);

        /// <summary>
        /// Creates a personal folder for a user given a uesr ID.
        /// </summary>
        RepositoryItemResult<TFolder> CreatePersonalFolder(Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Archives a given personal folder given a user ID. The personal folder should be empty.
        /// </summary>
        /// <param name="userId">The user ID</param>
        /// <returns>The id of the archived folder</returns>
        RepositoryItemResult<Guid> ArchivePersonalFolder( Guid userId, RepositoryRequestContext context);
    }
}
