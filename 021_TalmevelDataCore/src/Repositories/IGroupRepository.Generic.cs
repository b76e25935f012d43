/*
 * Extends the Guid-keyed repository with adding and removing group members by Guid and with
 * reading suggestions through a SuggestGroupFilter limited by a page size.
 */
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;
using System;

namespace Talmevel.Data.Core.Repositories
{
    public interface IGroupRepository<TItem, TMember> : IRepository<Guid, TItem>
    {
        RepositoryItemResult<TMember> AddMember(Guid groupId, Guid memberId, RepositoryRequestContext context);
        RepositoryItemResult<Guid> DeleteMember(Guid groupId, Guid userId, RepositoryRequestContext context);
        RepositoryQueryResult<TItem> ReadSuggestions(SuggestGroupFilter filter, int pageSize, RepositoryRequestContext context);
    }
}
