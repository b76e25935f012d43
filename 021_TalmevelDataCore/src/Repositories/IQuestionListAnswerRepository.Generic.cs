/*
 * Adds to the Guid-keyed repository a batch replace that returns an outer result wrapping one
 * result per item.
 */
using Talmevel.Data.Public;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Repositories
{
    public interface IQuestionListAnswerRepository<TItem> : IRepository<Guid, TItem>
    {
        RepositoryItemResult<IEnumerable<RepositoryItemResult<TItem>>> BatchReplace(IEnumerable<TItem> sources, RepositoryRequestContext context);
    }
}
