namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;

    /// <summary>
    /// Repository interface for accessing folder data
    /// </summary>
    public interface IFolderRepository : IRepository<Guid, SessionGroupItem>, IRepositoryQuery<SessionGroupItem, PagingOptions, FolderFilter>
    {
        /// <summary>
        /// Moves a folder under a new parent; a null parentId is allowed and passed on, and the
        /// call returns a nullable id.
        /// </summary>
        RepositoryItemResult<Guid?> SetParent(Guid folderId, Guid? parentId, RepositoryRequestContext context);

        /// <summary>
        /// Gets the current user's default "My folder".
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<SessionGroupItem> GetMyFolder(RepositoryRequestContext context);

        /// <summary>
        /// Gets the instance's default folder.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<SessionGroupItem> GetDefaultFolder(RepositoryRequestContext context);

        /// <summary>
        /// Creates a personal folder for the specified user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="context">The context.</param>
        /// <returns>The created folder.</returns>
        RepositoryItemResult<SessionGroupItem> CreatePersonalFolder(Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Archive a personal folder for the specified user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="context">The context.</param>
        /// <returns>The archived folder's id.</returns>
        RepositoryItemResult<Guid> ArchivePersonalFolder(Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Sets the ids of the playlists preferred by the user
        /// </summary>
        /// <param name="isHome">True if this is a homepage playlist, false otherwise.</param>
        /// <param name="playlistIds">The playlists to set.</param>
        /// <param name="folderId">The context folder</param>
        /// <param name="context">The context.</param>
        /// <returns>The list of playlist ids.</returns>
        RepositoryItemResult<IEnumerable<Guid>> SetSelectedPlaylistIds(bool isHome, IEnumerable<Guid> playlistIds, Guid? folderId, RepositoryRequestContext context);

        /// <summary>
        /// Gets the ids of the playlists preferred by the user
        /// </summary>
        /// <param name="isHome">True if this is a homepage playlist, false otherwise.</param>
        /// <param name="getSessionDetails">True to retrieve the session's details</param>
        /// <param name="folderId">The context folder</param>
        /// <param name="context">The context.</param>
        /// <returns>The list of ordered playlist ids.</returns>
        RepositoryItemResult<Guid[]> GetSelectedPlaylistIds(bool isHome, bool getSessionDetails, Guid? folderId, RepositoryRequestContext context);

        /// <summary>
        /// Gets the sandbox owner's id
        /// </summary>
        /// <param name="folderId">The folder Id</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        RepositoryItemResult<Guid?> GetSandboxOwnerIdForFolder(Guid folderId, RepositoryRequestContext context);
    }
}
