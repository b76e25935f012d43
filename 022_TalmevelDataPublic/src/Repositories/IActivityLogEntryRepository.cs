namespace Talmevel.Data.Public.Repositories
{
    using System.Collections.Generic;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Stores and retrieves ActivityLogEntry objects.
    /// </summary>
    public interface IActivityLogEntryRepository
    {
        /// <summary>
        /// Gets a list of ActivityLogEntries with filtering.
        /// </summary>
        /// <param name="ativityLogsFilter"> The filters to be applied. </param>
        /// <param name="pagingParameters"> Filter to control the paging. </param>
        /// <param name="context"> The repository context. </param>
        /// <returns> A collection of ActivityLogEntry objects.</returns>
        RepositoryItemResult<List<ActivityLogEntry>> Get(ActivityLogsFilter ativityLogsFilter, PagingParameters pagingParameters, RepositoryRequestContext context);
    }
}
