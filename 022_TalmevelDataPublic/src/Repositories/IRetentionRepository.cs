namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;
    using Talmevel.Data.Public.Filters;

    /// <summary>
    /// Contract for interfacing with data stores that support Retention data.
    /// </summary>
    public interface IRetentionRepository
    {
        /// <summary>
        /// Gets data regarding sessions that are scheduled to age to the datastore
        /// </summary>
        /// <param name="paging">retention paging parameter grouping</param>
        /// <param name="filter">filter to utilize when fetching retention data</param>
        /// <param name="includes">optional values to specify for query</param>
        /// <param name="context">request context holder</param>
        /// <returns>RepositoryQueryResult<RetentionSessionInfo> of the queried retention data</returns>
        RepositoryQueryResult<RetentionSessionInfo> Read(PagingParameters paging, RetentionSessionInfoFilter filter, IncludeOptions includes, RepositoryRequestContext context);

        /// <summary>
        /// Gets history regarding past retention action that have been executed.
        /// </summary>
        /// <param name="paging">retention history paging parameter grouping</param>
        /// <param name="filter">filter to utilize when fetching retention history</param>
        /// <param name="includes">optional values to specify for query</param>
        /// <param name="context">request context holder</param>
        /// <returns>RepositoryQueryResult<RetentionActionHistory> of the queried retention history</returns>
        RepositoryQueryResult<RetentionActionHistory> Read(PagingParameters paging, RetentionActionHistoryFilter filter, IncludeOptions includes, RepositoryRequestContext context);

        /// <summary>
        /// Retrieves the set of configuration settings the system needs to appropriately make calls to the retention service
        /// </summary>
        /// <param name="context">request context holder</param>
        /// <returns>An item result containing the configuration for retention requests</returns>
        RepositoryItemResult<RetentionConfiguration> GetConfiguration(RepositoryRequestContext context);

        /// <summary>
        /// Updates the configuration of the retention repositories
        /// </summary>
        /// <param name="source">values to update in teh repository</param>
        /// <param name="context">request context holder</param>
        /// <returns>The newly updated repository configuration</returns>
        RepositoryItemResult<RetentionConfiguration> UpdateConfiguration(RetentionConfiguration source, RepositoryRequestContext context);
    }
}
