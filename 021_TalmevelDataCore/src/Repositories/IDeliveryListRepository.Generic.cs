/*
 * Declares copying a list and inserting, moving or deleting items by index. Each call takes a
 * last-modified DateTime alongside the ids; CopyTo returns the list, while the item operations
 * return a DateTime.
 */
using Talmevel.Data.Public;
using System;

namespace Talmevel.Data.Core.Repositories
{
    public interface IDeliveryListRepository<TDeliveryList>
    {
        RepositoryItemResult<TDeliveryList> CopyTo(Guid targetId, Guid sourceId, DateTime sourceLastModifiedDate, RepositoryRequestContext context);

        RepositoryItemResult<DateTime> InsertItem(Guid listId, Guid itemId, int index, DateTime lastModifiedDate, RepositoryRequestContext context);

        RepositoryItemResult<DateTime> MoveItem(Guid listId, int sourceIndex, int destinationIndex, DateTime lastModifiedDate, RepositoryRequestContext context);

        RepositoryItemResult<DateTime> DeleteItem(Guid listId, int index, DateTime lastModifiedDate, RepositoryRequestContext context);
    }
}
