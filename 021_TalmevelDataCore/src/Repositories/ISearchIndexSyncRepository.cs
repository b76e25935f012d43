using System;

using Talmevel.Data.Public;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository for retrieving data updates for our Search Cluster
    /// </summary>
    public interface ISearchIndexSyncRepository
    {
        /// <summary>
        /// Queries the Primary DB for Delivery ID's that have been modified since a given time.
        /// </summary>
        /// <param name="fromDate">Any deliveries returned will have been modified since this date.</param>
        /// <param name="cursor">A sync cursor for continuation from a previous response.</param>
        /// <param name="context">Repository Request Context.</param>
        /// <ReturnValue>Response containing a new cursor, the current sync time, and a list of delivery ids that have been modified since a given time</ReturnValue>
        RepositoryItemResult<SearchIndexSyncUpdateResponse> GetIdsForUpdate(DateTime fromDate, string cursor, RepositoryRequestContext context);

        /// <summary>
        /// Queries the database for all data updates in one query
        /// </summary>
        /// <param name="deliveryId">Delivery ID of the session to sync.</param>
        /// <param name="context">Repository Request Context.</param>
        /// <ReturnValue>Response containing the data update props for a session</ReturnValue>
        RepositoryItemResult<SearchIndexSyncContentResponse> GetUpdateContent(Guid deliveryId, RepositoryRequestContext context);
    }
}
