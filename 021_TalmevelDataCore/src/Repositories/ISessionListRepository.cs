/*
 * Extends the Guid-keyed repository with reading a list by a special-type value, an overload of
 * the inherited Read that is chosen by argument type. It also adds copying and index-based item
 * edits, each taking a last-modified DateTime, with the same signatures as
 * IDeliveryListRepository.
 */
using Talmevel.Data.Public;
using System;

namespace Talmevel.Data.Core.Repositories
{
    public interface ISessionListRepository<TSessionList, TSpecialTypes> : IRepository<Guid, TSessionList>
    {
        RepositoryItemResult<TSessionList> Read(TSpecialTypes specialType, IncludeOptions includes, RepositoryRequestContext context);

        RepositoryItemResult<TSessionList> CopyTo(Guid targetId, Guid sourceId, DateTime sourceLastModifiedDate, RepositoryRequestContext context);

        RepositoryItemResult<DateTime> InsertItem(Guid listId, Guid itemId, int index, DateTime lastModifiedDate, RepositoryRequestContext context);

        RepositoryItemResult<DateTime> MoveItem(Guid listId, int sourceIndex, int destinationIndex, DateTime lastModifiedDate, RepositoryRequestContext context);

        RepositoryItemResult<DateTime> DeleteItem(Guid listId, int index, DateTime lastModifiedDate, RepositoryRequestContext context);
    }
}
