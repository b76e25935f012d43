namespace Talmevel.Data.Core.Repositories
{
    using System;
    using Talmevel.Data.Core.Filters;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;

    /// <summary>
    /// Repository interface for accessing delivery list data
    /// </summary>
    public interface IDeliveryListRepository : IRepository<Guid, DeliveryList>, IRepositoryQuery<DeliveryList, PagingOptions, DeliveryListFilter>
    {
        /// <summary>
        /// Copies the specified delivery list to the target delivery.
        /// </summary>
        /// <param name="targetId">The target playlist to update.</param>
        /// <param name="sourceId">The source playlist to copy.</param>
        /// <param name="sourceLastModifiedDate">The last modified date of the source playlist.</param>
        /// <param name="context">The request context.</param>
        /// <returns>The updated delivery list or an error.</returns>
        RepositoryItemResult<DeliveryList> CopyTo(Guid targetId, Guid sourceId, DateTime sourceLastModifiedDate, RepositoryRequestContext context);

        /// <summary>
        /// Inserts the specified item in the delivery list.
        /// </summary>
        /// <param name="listId">The target playlist to update.</param>
        /// <param name="itemId">The source item to update.</param>
        /// <param name="index">The index at which to insert the item.</param>
        /// <param name="lastModifiedDate">The last modified date of the source playlist.</param>
        /// <param name="context">The request context.</param>
        /// <returns>The updated date of the recently modified playlist or an error.</returns>
        RepositoryItemResult<DateTime> InsertItem(Guid listId, Guid itemId, int index, DateTime lastModifiedDate, RepositoryRequestContext context);

        /// <summary>
        /// Moves an item in the delivery list.
        /// </summary>
        /// <param name="listId">The target playlist to update.</param>
        /// <param name="sourceIndex">The index of the item to move.</param>
        /// <param name="destinationIndex">The new index for the item.</param>
        /// <param name="lastModifiedDate">The last modified date of the source playlist.</param>
        /// <param name="context">The request context.</param>
        /// <returns>The updated date of the recently modified playlist or an error.</returns>
        RepositoryItemResult<DateTime> MoveItem(Guid listId, int sourceIndex, int destinationIndex, DateTime lastModifiedDate, RepositoryRequestContext context);

        /// <summary>
        /// Deletes the specified item from the delivery list.
        /// </summary>
        /// <param name="listId">The target playlist to update.</param>
        /// <param name="index">The index of the item to delete.</param>
        /// <param name="lastModifiedDate">The last modified date of the source playlist.</param>
        /// <param name="context">The context.</param>
        /// <returns>The updated date of the recently modified playlist or an error.</returns>
        RepositoryItemResult<DateTime> DeleteItem(Guid listId, int index, DateTime lastModifiedDate, RepositoryRequestContext context);

        /// <summary>
        /// Returns all the inaccessible videos found in the playlist.
        /// </summary>
        /// <param name="id">The target playlist's id</param>
        /// <param name="context">The request context.</param>
        /// <returns>The item access issues.</returns>
        RepositoryItemResult<System.Collections.Generic.IEnumerable<DeliveryListAccessIssue>> GetItemsWithAccessIssues(Guid id, RepositoryRequestContext context);

        /// <summary>
        /// Fixes all inaccessible videos to be accessible.
        /// </summary>
        /// <param name="id">The target playlist's id</param>
        /// <param name="context">The request context.</param>
        /// <returns>The fixed item ids or an error.</returns>
        RepositoryItemResult<System.Collections.Generic.IEnumerable<Guid>> FixItemsWithAccessIssues(Guid id, RepositoryRequestContext context);
    }
}
