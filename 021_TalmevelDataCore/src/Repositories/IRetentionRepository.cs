using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository for retention related database interaction
    /// </summary>
    public interface IRetentionRepository
    {
        /// <summary>
        /// Reads all retention sessions
        /// </summary>
        /// <param name="paging">Options for how results should be paged</param>
        /// <param name="filter">Filter options</param>
        /// <param name="includes">Options for which items should be included in the return value, for performance reasons</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result with retention session information</returns>
        RepositoryQueryResult<RetentionSessionInfo> Read(PagingParameters paging, RetentionSessionInfoFilter filter, IncludeOptions includes, RepositoryRequestContext context);

        /// <summary>
        /// Reads all retention action history
        /// </summary>
        /// <param name="paging">Options for how results should be paged</param>
        /// <param name="filter">Filter options</param>
        /// <param name="includes">Options for which items should be included in the return value, for performance reasons</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result with retention action history</returns>
        RepositoryQueryResult<RetentionActionHistory> Read(PagingParameters paging, RetentionActionHistoryFilter filter, IncludeOptions includes, RepositoryRequestContext context);

        /// <summary>
        /// Gets the retention configuration data
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository item result with retention configuration data</returns>
        RepositoryItemResult<RetentionConfiguration> GetConfiguration(RepositoryRequestContext context);

        /// <summary>
        /// Updates the retention configuration data
        /// </summary>
        /// <param name="source">Updated retention configuration data to apply</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository item result with the updated retention configuration data</returns>
        RepositoryItemResult<RetentionConfiguration> UpdateConfiguration(RetentionConfiguration source, RepositoryRequestContext context);
    }
}
