namespace Talmevel.Data.Public.Repositories
{
    using Filters;
    using Models;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Sessions are keyed by Guid and queried page by page through SessionListFilter, on top of the
    /// list-specific operations below.
    /// </summary>
    public interface ISessionListRepository : IRepository<Guid, SessionList>, IRepositoryQuery<SessionList, PagingParameters, SessionListFilter>
    {
        RepositoryItemResult<SessionList> Read(SessionListSpecialType specialType, IncludeOptions includes, RepositoryRequestContext context);

        /// <summary>
        /// The source's last-modified date goes with the call so that a copy is not made from a
        /// list that changed after the caller read it.
        /// </summary>
        RepositoryItemResult<SessionList> CopyTo(Guid targetId, Guid sourceId, DateTime sourceLastModifiedDate, RepositoryRequestContext context);

        /// <summary>
        /// Item edits take the list's last-modified date as a concurrency check and return the new
        /// date, which the next edit on the same list must pass.
        /// </summary>
        RepositoryItemResult<DateTime> InsertItem(Guid listId, Guid itemId, int index, DateTime lastModifiedDate, RepositoryRequestContext context);

        /// <summary>
        /// Both indexes are positions in the list as the caller last saw it at lastModifiedDate.
        /// </summary>
        RepositoryItemResult<DateTime> MoveItem(Guid listId, int sourceIndex, int destinationIndex, DateTime lastModifiedDate, RepositoryRequestContext context);

        /// <summary>
        /// Items are removed by position, not by id, so the index must come from the list version
        /// matching lastModifiedDate.
        /// </summary>
        RepositoryItemResult<DateTime> DeleteItem(Guid listId, int index, DateTime lastModifiedDate, RepositoryRequestContext context);

        /// <summary>
        /// Get the list of items in the user/settings list with access issues.
        /// </summary>
        /// <param name="id">Optional folder list Guid</param>
        /// <param name="context">The request context.</param>
        /// <returns>the list of items in the user/settings list with access issues.</returns>
        RepositoryItemResult<IEnumerable<Access>> GetItemsWithAccessIssues(Guid id, RepositoryRequestContext context);

        /// <summary>
        /// Fix list of items in the user/settings list by removing items with broken access/dead links.
        /// </summary>
        /// <param name="id">The list id</param>
        /// <param name="context">The request context.</param>
        /// <returns>the list of items in  list with access issues.</returns>
        RepositoryItemResult<IEnumerable<Guid>> FixItemsWithAccessIssues(Guid id, RepositoryRequestContext context);
    }
}
