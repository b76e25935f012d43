namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Models;
    using Talmevel.Data.Public.Models.Sort;

    /// <summary>
    /// Represents the repository operations interface for the playlist entity.
    /// </summary>
    public interface IPlaylistRepository : 
        IRepository<Guid, Playlist>, 
        IRepositoryQuery<Playlist, PagingParameters, Filters.SessionFilter>
    {
        /// <summary>
        /// gets a single playlist by its ID.
        /// </summary>
        /// <param name="id">The Id of the playlist you are querying for.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The repository query result.</returns>
        RepositoryItemResult<Playlist> GetPlaylistPublic(Guid id, RepositoryRequestContext context);

        /// <summary>
        /// Gets the sessions for a playlist using the given parameters.
        /// </summary>
        /// <param name="playlistId">The playlist Id to query off of.</param>
        /// <param name="pageNumber">The page number of which to start querying off of. will be subject to access control items</param>
        /// <param name="sortField">The sort field to use in the api when querying for results.</param>
        /// <param name="sortOrder">Sort order of the query.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The nested results from the query</returns>
        RepositoryQueryResult<Session> GetSessionsForPlaylist(Guid playlistId, int pageNumber, SortFields.PlaylistSessionSortFields sortField, SortBase.SortOrder sortOrder, RepositoryRequestContext context);

        /// <summary>
        /// Creates a powerpoint playlist from a PlaylistCreate object.
        /// </summary>
        /// <param name="createValues">The createValues needed to generate the playlist.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The new playlist created with the given parameters.</returns>
        RepositoryItemResult<Playlist> CreatePlaylistPublic(PlaylistCreate createValues, RepositoryRequestContext context);

        /// <summary>
        /// performs a search for playlists.
        /// </summary>
        /// <param name="pageNumber">The page number of which to start querying off of. will be subject to access control items</param>
        /// <param name="sortField">The sort field to use in the api when querying for results.</param>
        /// <param name="sortOrder">Sort order of the query.</param>
        /// <param name="searchQuery">A AND operator separated string of values to query off of. Most values are just anded 
        /// together with the exception of quotes. values in quotes are attempted to be found as an exact phrase.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The query result containing the values found.</returns>
        RepositoryQueryResult<Playlist> SearchPlaylists(
            int pageNumber,
            SortFields.PlaylistSortFields sortField,
            SortBase.SortOrder sortOrder,
            string searchQuery,
            RepositoryRequestContext context);

        /// <summary>
        /// Updates a playlist using the given update values and ID.
        /// </summary>
        /// <param name="id">The ID of the playlist that is to be updated.</param>
        /// <param name="updateValues">The new values to update the playlist with.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The query result containing the new playlist data.</returns>
        RepositoryItemResult<Playlist> UpdatePlaylistPublic(Guid id, PlaylistUpdate updateValues, RepositoryRequestContext context);

        /// <summary>
        /// Adds a session to a playlist.
        /// </summary>
        /// <param name="id">The ID of the playlist to be added to.</param>
        /// <param name="session">The sesisonID of the session to be added to the playlist.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The playlists sessions with the new addition.</returns>
        RepositoryQueryResult<Session> AddSessionToPlaylist(Guid id, PlaylistAddSession session, RepositoryRequestContext context);

        /// <summary>
        /// Removes a session from a playlist.
        /// </summary>
        /// <param name="id">The playlist ID.</param>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The session ID of the removed session.</returns>
        RepositoryItemResult<Guid> RemoveSessionFromPlaylist(Guid id, Guid sessionId, RepositoryRequestContext context);
    }
}
