/*
 * Declares analytics storage keyed by ScopedAnalyticsKey. It inherits the generic repository and
 * the filtered, paged query contracts, and adds viewer statistics for one delivery.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Keys;

    public interface IAnalyticsRepository : IRepository<ScopedAnalyticsKey, ScopedAnalytics>, IRepositoryQuery<ScopedAnalytics, PagingOptions, AnalyticsFilter>
    {
        /// <summary>
        /// Paging is given here as an explicit page number and page size rather than a
        /// PagingOptions object.
        /// </summary>
        RepositoryQueryResult<DeliveryUsersCompletion> GetViewerStatsForDelivery(
            Guid deliveryPublicId,
            int pageNumber,
            int pageSize,
            RepositoryRequestContext context
        );
    }
}
