using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repositories that handle items in a asynchronous manner, and will need to be brought online.
    /// </summary>
    /// <typeparam name="TKey">The type of the Key (should generally be a Guid)</typeparam>
    /// <typeparam name="TItem">The type of item that handled by repository</typeparam>
    public interface IProcessingRepository<TKey, TItem>
    {
        /// <summary>
        /// Create a new TItem
        /// </summary>
        /// <param name="source">TItem object to create</param>
        /// <param name="context">Repository request context</param>
        /// <param name="processingState">state of processing that takes place</param>
        /// <returns>Result containing the TItem if successful</returns>
        RepositoryItemResult<TItem> Create(TItem source, RepositoryRequestContext context, out RepositoryProcessingState processingState);

        /// <summary>
        /// Update a TItem
        /// </summary>
        /// <param name="source">TItem object to update</param>
        /// <param name="context">Repository request context</param>
        /// <param name="processingState">state of processing that takes place</param>
        /// <returns>Result containing the TItem if successful</returns>
        RepositoryItemResult<TItem> Update(TItem source, RepositoryRequestContext context, out RepositoryProcessingState processingState);

        /// <summary>
        /// Delete an TItem
        /// </summary>
        /// <param name="id">The ID of the TItem that will be deleted</param>
        /// <param name="context">Repository request context</param>
        /// <param name="processingState">state of processing that takes place</param>
        /// <returns>Result containing value of 0 if successful</returns>
        RepositoryItemResult<TKey> Delete(TKey id, RepositoryRequestContext context, out RepositoryProcessingState processingState);
    }
}
