/*
 * Adds to the Guid-keyed repository a read of a stream's audio histogram as a sequence of doubles.
 */
using Talmevel.Data.Public;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Repositories
{
    public interface IStreamRepository<TItem> : IRepository<Guid, TItem>
    {
        RepositoryItemResult<IEnumerable<double>> ReadAudioHistogram(Guid streamId, RepositoryRequestContext context);
    }
}
