namespace Talmevel.Data.Core.Repositories
{
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;

    /// <summary>
    /// Repository interface for doing batch modifications on a repository.
    /// All batch methods take an IEnumerable of items.
    /// </summary>
    /// <typeparam name="TKey">The type of key used to lookup entries in the repository</typeparam>
    /// <typeparam name="TItem">The type of item to batch modify</typeparam>
    public interface IBatchProcessingRepository<TKey, TItem>
    {
        /// <summary>
        /// Creates the batch of TItem sources provided passed within a single transaction.
        /// If any element of the batch fails, then no changes should be made for the batch.
        /// </summary>
        /// <param name="sources">The dataset of TItem sources to create.</param>
        /// <param name="context">The request context</param>
        /// <param name="processingNeeded">Returns the set of processing needed due to database modification</param>
        /// <returns>
        /// A list of result objects containing the specific results for each request.Returns an empty enumerable if the batch fails.
        /// </returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<TItem>>> BatchCreate(IEnumerable<TItem> sources, RepositoryRequestContext context, out HashSet<RepositoryProcessingState> processingNeeded);

        /// <summary>
        /// Updates the batch of TItem sources passed within a single transaction.
        /// If any element of the batch fails, then no changes should be made for the batch.
        /// </summary>
        /// <param name="sources">The dataset of TItem sources to update.</param>
        /// <param name="context">The request context</param>
        /// <param name="processingNeeded">Returns the set of processing needed due to database modification</param>
        /// <returns>
        /// A list of result objects containing the specific results for each request.Returns an empty enumerable if the batch fails.
        /// </returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<TItem>>> BatchUpdate(IEnumerable<TItem> sources, RepositoryRequestContext context, out HashSet<RepositoryProcessingState> processingNeeded);

        /// <summary>
        /// Deletes the batch of TKey ids passed within a single transaction.
        /// If any element of the batch fails, then no changes should be made for the batch.
        /// </summary>
        /// <param name="ids">The dataset of TKey ids to delete.</param>
        /// <param name="context">The request context</param>
        /// <param name="processingNeeded">Returns the set of processing needed due to database modification</param>
        /// <returns>
        /// A list of result objects containing the specific results for each request.Returns an empty enumerable if the batch fails.
        /// </returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<TKey>>> BatchDelete(IEnumerable<TKey> ids, RepositoryRequestContext context, out HashSet<RepositoryProcessingState> processingNeeded);
    }
}
