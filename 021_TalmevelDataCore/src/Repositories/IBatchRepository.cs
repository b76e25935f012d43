/*
 * Declares batch create, update and delete over many items. Each returns an outer result for the
 * whole batch wrapping one RepositoryItemResult per item, so each item carries its own outcome.
 */
using Talmevel.Data.Public;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Repositories
{
    public interface IBatchRepository<TKey, TItem>
    {
        RepositoryItemResult<IEnumerable<RepositoryItemResult<TItem>>> BatchCreate(IEnumerable<TItem> sources, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<TItem>>> BatchUpdate(IEnumerable<TItem> sources, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<TKey>>> BatchDelete(IEnumerable<TKey> ids, RepositoryRequestContext context);
    }
}
