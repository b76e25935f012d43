/*
 * Contract for creating, updating and deleting many items in one call. The outer result wraps a
 * sequence of per-item results: items for create and update, keys for delete.
 */
using System.Collections.Generic;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public
{
    public interface IBatchRepository<TKey, TItem>
    {
        RepositoryItemResult<IEnumerable<RepositoryItemResult<TItem>>> BatchCreate(IEnumerable<TItem> sources, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<TItem>>> BatchUpdate(IEnumerable<TItem> sources, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<TKey>>> BatchDelete(IEnumerable<TKey> ids, RepositoryRequestContext context);
    }
}
