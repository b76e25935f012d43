/*
 * Defines the base create, read, update and delete contract keyed by TKey. It also defines a
 * separate query contract whose Read takes paging and filter objects and returns a
 * RepositoryQueryResult rather than a single item.
 */
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Repositories
{
    public interface IRepository<TKey, TItem>
    {
        RepositoryItemResult<TItem> Read(TKey id, IncludeOptions includes, RepositoryRequestContext context);

        RepositoryItemResult<TItem> Create(TItem source, RepositoryRequestContext context);

        RepositoryItemResult<TItem> Update(TItem source, RepositoryRequestContext context);

        RepositoryItemResult<TKey> Delete(TKey id, RepositoryRequestContext context);
    }

    public interface IRepositoryQuery<TItem, TPaging, TFilter>
    {
        RepositoryQueryResult<TItem> Read(TPaging paging, TFilter filter, IncludeOptions includes, RepositoryRequestContext context);
    }
}
