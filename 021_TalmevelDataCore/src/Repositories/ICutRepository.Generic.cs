/*
 * Declares replacing the cuts under a parent Guid as a batch, returning an outer result that wraps
 * one result per cut.
 */
using Talmevel.Data.Public;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Repositories
{
    public interface ICutRepository<TItem>
    {
        RepositoryItemResult<IEnumerable<RepositoryItemResult<TItem>>> BatchReplaceCutsOnSession(IEnumerable<TItem> newCuts, Guid parentId, RepositoryRequestContext context);
    }
}
