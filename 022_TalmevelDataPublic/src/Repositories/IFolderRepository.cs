namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Models;
    using Talmevel.Data.Public.Models.Sort;

    /// <summary>
    /// Defines the CRUD operations supported on the folder data.
    /// </summary>
    public interface IFolderRepository : 
        IRepository<Guid, Folder>, 
        IRepositoryQuery<Folder, PagingParameters, Filters.FolderFilter>
    {
        /// <summary> 
        /// Sets the parent of this folder to the given parent folder. 
        /// If no parent folder is specified, sets the parent to the user's root folder.
        /// </summary>
        /// <param name="folderId"> id of the folder whose parent is to be set </param>
        /// <param name="parentId"> id of the new parent folder </param>
        /// <param name="context"> The repository context. </param>
        /// <returns> id of the old parent folder </returns>
        RepositoryItemResult<Guid?> SetParent(Guid folderId, Guid? parentId, RepositoryRequestContext context);

        /// <summary>
        /// Gets the authenticated user's folder.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <returns>The user's root folder.</returns>
        RepositoryItemResult<Folder> GetMyFolder(RepositoryRequestContext context);

        /// <summary>
        /// POST /Folders
        /// </summary>
        /// <param name="createValues">Values to create the Folder with.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The result from querying the repository. The Folder will be available from RepositoryItemResult.Data.</returns>
        RepositoryItemResult<Folder> CreateFolderPublic(FolderCreate createValues, RepositoryRequestContext context);
        /// <summary>
        /// Creates a personal user folder if possible, and returns the result.
        /// </summary>
        /// <param name="userId">The user's public ID.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The personal Folder.</returns>
        RepositoryItemResult<Folder> CreatePersonalFolder(Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Archives a user's personal folder.
        /// </summary>
        /// <param name="userId">The user's public ID.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The archived Folder ID.</returns>
        RepositoryItemResult<Guid> ArchivePersonalFolder(Guid userId, RepositoryRequestContext context);

        /// <summary>
        /// Set the Playlists that should be open on.
        /// </summary>
        /// <param name="isHome">Whether to open show the Playlists on this folder's regular page.</param>
        /// <param name="playlistIds">Playlist IDs to set to be open.</param>
        /// <param name="folderId">The folder public ID to set playlist for. This overrides isHome if set. 
        /// If not set, will use isHome to determine whether to set selected playlists for the user root folder or course folder.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The same playlist IDs that were set as selected.</returns>
        RepositoryItemResult<System.Collections.Generic.IEnumerable<Guid>> SetSelectedPlaylistIds(bool isHome, System.Collections.Generic.IEnumerable<Guid> playlistIds, Guid? folderId, RepositoryRequestContext context);
        /// <summary>
        /// Get the Playlists that are already open.
        /// </summary>
        /// <param name="isHome">Whether this Request was made from the folder's home page.</param>
        /// <param name="getSessionDetails">Whether to load Session details to the Playlists.</param>
        /// <param name="folderId">The folder public ID to set playlist for. This overrides isHome if set. 
        /// If not set, will use isHome to determine whether to get selected playlists for the user root folder or course folder.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The Playlist IDs that are currently open.</returns>
        RepositoryItemResult<Guid[]> GetSelectedPlaylistIds(bool isHome, bool getSessionDetails, Guid? folderId, RepositoryRequestContext context);
        /// <summary>
        /// Get the Playlists that are already open always containing their Sessions.
        /// </summary>
        /// <param name="isHome">Whether this Request was made from the folder's home page. This determines
        /// which Playlists to return</param>
        /// <param name="getSessionDetails">Whether to load Session details to the Playlists.</param>
        /// <param name="folderId">The folder public ID to set playlist for. This overrides isHome if set. 
        /// If not set, will use isHome to determine whether to get selected playlists for the user root folder or course folder.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The Playlists that are open.</returns>
        RepositoryItemResult<System.Collections.Generic.IEnumerable<PlaylistWithItems>> GetSelectedPlaylists(bool isHome, bool getSessionDetails, Guid? folderId, RepositoryRequestContext context);

        /// <summary>
        /// Get the ID of the user that owns the desired folder, if it is a user folder (Note: MyFolder counts, and CourseFolder doesn't).
        /// </summary>
        /// <param name="folderId">ID of the folder.</param>
        /// <param name="context">Repository context.</param>
        /// <returns>ID of the owner or Nullable.Empty if there's no owner or the context is not user-scoped.</returns>
        RepositoryItemResult<Guid?> GetSandboxOwnerIdForFolder(Guid folderId, RepositoryRequestContext context);

        /// <summary>
        /// Gets the folder as defined by the 
        /// </summary>
        /// <param name="id">the folder id to query off of.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The data found.</returns>
        RepositoryItemResult<Folder> GetFolderPublic(Guid id, RepositoryRequestContext context);
        
        /// <summary>
        /// Gets the folder's child folders as defined by the parameters passed in.
        /// </summary>
        /// <param name="folderId">the folder id to query off of. </param>
        /// <param name="pageNumber">page number to start off of. (Starts at 0). is subject to access control and may not return any values. </param>
        /// <param name="sortField">Type of <see cref="Talmevel.Data.Public.Models.Sort.SortFields.FolderSortFields"/></param>
        /// <param name="sortOrder">Order to return the folders. (Ascending or Descending)</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The data found.</returns>
        RepositoryQueryResult<Folder> GetChildFoldersPublic(Guid folderId, int pageNumber, SortFields.FolderSortFields sortField, SortBase.SortOrder sortOrder, RepositoryRequestContext context);

        /// <summary>
        /// Gets the sessions that are within the given folder
        /// </summary>
        /// <param name="folderId">The folder id to query off of.</param>
        /// <param name="pageNumber">page number of which to start querying off of.</param>
        /// <param name="sortField">specifies the SortFields enum of which field to sort by.</param>
        /// <param name="sortOrder">Order in which to sort the results.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>the query result.</returns>
        RepositoryQueryResult<Session> GetSessionsForFolder(Guid folderId, int pageNumber, SortFields.SessionSortFields sortField, SortBase.SortOrder sortOrder, RepositoryRequestContext context);

        /// <summary>
        /// Used to search for folders 
        /// </summary>
        /// <param name="pageNumber">page number to start off of (starts at 0)</param>
        /// <param name="sortField">Type of <see cref="Talmevel.Data.Public.Models.Sort.SortFields.FolderSortFields"/></param>
        /// <param name="sortOrder">ASC or DESC</param> 
        /// <param name="searchQuery">Anded values that are space seperated</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The query result.</returns>
        RepositoryQueryResult<Folder> SearchFolders(
            int pageNumber,
            SortFields.FolderSortFields sortField,
            SortBase.SortOrder sortOrder,
            string searchQuery,
            RepositoryRequestContext context);

        /// <summary>
        /// Updates a folder.
        /// </summary>
        /// <param name="id">ID of the folder to update.</param>
        /// <param name="folderUpdate">Updated properties.</param>
        /// <param name="context">Request context.</param>
        /// <returns>The new folder data.</returns>
        RepositoryItemResult<Folder> UpdateFolder(Guid id, FolderUpdate folderUpdate, RepositoryRequestContext context);
        
        /// <summary>
        /// Searches for sessions inside of a folder.
        /// </summary>
        /// <param name="folderId">Folder to search within.</param>
        /// <param name="searchQuery">An AND operator separated string of values</param>
        /// <param name="pageNumber">page number to begin returning values from</param>
        /// <param name="sortField">The Sort Field to search by <see cref="Talmevel.Data.Public.Models.Sort.SortFields.SessionSortFields"/></param>
        /// <param name="sortOrder">The Sort order to return the results as <see cref="Talmevel.Data.Public.Models.Sort.SortBase.SortOrder"/></param>
        /// <param name="context">The repository context.</param>
        /// <returns>The values found</returns>
        RepositoryQueryResult<Session> SearchSessionsInFolder(Guid folderId, string searchQuery, int pageNumber, SortFields.SessionSortFields sortField, SortBase.SortOrder sortOrder, RepositoryRequestContext context);
    }
}
