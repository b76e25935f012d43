/*
 * Query contract that takes caller-chosen paging and filter types plus include options.
 */
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public
{
    public interface IRepositoryQuery<TItem, TPaging, TFilter>
    {
        RepositoryQueryResult<TItem> Read(TPaging paging, TFilter filter, IncludeOptions includes, RepositoryRequestContext context);
    }
}
