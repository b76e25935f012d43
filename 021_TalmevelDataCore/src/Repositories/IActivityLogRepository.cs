/*
 * Declares one paged query for activity logs that combines an ActivityLogsFilter with
 * PagingParameters and returns the matches as a List inside a RepositoryItemResult.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;

    public interface IActivityLogRepository
    {
        RepositoryItemResult<List<ActivityLog>> Get(
            ActivityLogsFilter activityLogsFilter,
            PagingParameters pagingParameters,
            RepositoryRequestContext context);
    }
}
