using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using System;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Overloads the base Create and Update with a flag for resolving conflicts. The base versions
    /// take no such flag.
    /// </summary>
    public interface IScheduledRecordingRepository<TItem> : IRepository<Guid, TItem>
    {
        /// <summary>
        /// Creates a scheduled recording.
        /// </summary>
        /// <param name="source">Scheduled recording information</param>
        /// <param name="resolveConflicts">Whether or not to resolve scheduling conflicts automatically</param>
        /// <param name="context">Request context</param>
        /// <returns>The created scheduled recording</returns>
        RepositoryItemResult<TItem> Create(TItem source, bool resolveConflicts, RepositoryRequestContext context);

        /// <summary>
        /// Updates a scheduled recording.
        /// </summary>
        /// <param name="source">Scheduled recording information</param>
        /// <param name="resolveConflicts">Whether or not to resolve scheduling conflicts automatically</param>
        /// <param name="context">Request context</param>
        /// <returns>The updated scheduled recording</returns>
        RepositoryItemResult<TItem> Update(TItem source, bool resolveConflicts, RepositoryRequestContext context);
    }
}
