/*
 * Extends the Guid-keyed repository with paged user suggestions through a SuggestUserFilter and
 * with a password change that takes a token Guid and an answer string.
 */
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;
using System;

namespace Talmevel.Data.Core.Repositories
{
    public interface IUserRepository<TItem> : IRepository<Guid, TItem>
    {
        RepositoryQueryResult<TItem> ReadSuggestions(SuggestUserFilter filter, int pageSize, RepositoryRequestContext context);

        RepositoryItemResult<Guid> ChangePasswordForAnswer(Guid userId, Guid tokenId, string answer, string newPassword, RepositoryRequestContext context);
    }
}
