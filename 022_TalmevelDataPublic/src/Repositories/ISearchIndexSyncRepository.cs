namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Represents the search index sync repository abstraction
    /// </summary>
    public interface ISearchIndexSyncRepository
    {
        /// <summary>
        /// Gets a set of delivery ids that were updated after the date passed in. 
        /// </summary>
        /// <param name="fromDate">
        /// Datetime to query count changes after. This should be exclusive
        /// i.e: will return any update greater then this date.
        /// </param>
        /// <param name="cursor">
        /// A possible cursor to start retrieving data off of. This will be used for paging the results. 
        /// A null value here should result in the first 100 records. 
        /// If responses are more than 100, then you will have to make another 
        /// </param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The delivery ids that have been updated since the from date. these results will not be pagged, as the expectation is 
        /// that the result set should generally not be more than 10k id's or entites.
        ///     
        /// This may change in the future however if empircal data is also provided.
        /// </returns>
        RepositoryItemResult<SearchIndexSyncUpdateResponse> GetIdsForUpdate(DateTime fromDate, string cursor, RepositoryRequestContext context);

        /// <summary>
        /// Get the update content for the given delivery id.
        /// </summary>
        /// <param name="deliveryId">The id of the delivery to find</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>The content of the update for the delivery requested.</returns>
        RepositoryItemResult<SearchIndexSyncContentResponse> GetUpdateContent(Guid deliveryId, RepositoryRequestContext context);
    }
}
