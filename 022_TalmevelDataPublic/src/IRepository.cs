/*
 * Single-item CRUD contract keyed by TKey. Read also takes IncludeOptions, and Delete returns a
 * result that carries a key.
 */
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public
{
    public interface IRepository<TKey, TItem>
    {
        RepositoryItemResult<TItem> Read(TKey id, IncludeOptions includes, RepositoryRequestContext context);

        RepositoryItemResult<TItem> Create(TItem source, RepositoryRequestContext context);

        RepositoryItemResult<TItem> Update(TItem source, RepositoryRequestContext context);

        RepositoryItemResult<TKey> Delete(TKey id, RepositoryRequestContext context);
    }
}
