/*
 * Declares one operation that takes a recorder Guid and returns a Guid result.
 */
using System;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Repositories
{
    public interface IRemoteRecorderRepository<TItem>
    {
        RepositoryItemResult<Guid> UpdateLastAccessed(Guid id, RepositoryRequestContext context);
    }
}
