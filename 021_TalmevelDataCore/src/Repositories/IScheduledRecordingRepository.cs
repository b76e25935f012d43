using System;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Interface for ScheduledRecording database interactions
    /// </summary>
    public interface IScheduledRecordingRepository
        : IRepository<Guid, ScheduledRecording>, IRepositoryQuery<ScheduledRecording, PagingOptions, RecorderScheduleEntryFilter>
    {
        /// <summary>
        /// Creates a scheduled recording from a source.
        /// </summary>
        /// <param name="source">Source data</param>
        /// <param name="resolveConflicts">Conflict resolution policy</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing the corresponding Scheduled Recording.</returns>
        RepositoryItemResult<ScheduledRecording> Create(ScheduledRecording source, bool resolveConflicts, RepositoryRequestContext context);

        /// <summary>
        /// Overloads update to allow specification of conflict
        /// </summary>
        /// <param name="source">Source data</param>
        /// <param name="resolveConflicts">Conflict resolution policy</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Updated scheduled recording.</returns>
        RepositoryItemResult<ScheduledRecording> Update(ScheduledRecording source, bool resolveConflicts, RepositoryRequestContext context);
    }
}
