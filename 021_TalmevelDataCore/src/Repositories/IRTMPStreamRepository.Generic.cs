/*
 * Keys streams by string rather than Guid. It adds lookups from a stream key to its associated
 * Guids and to an affiliation descriptor string.
 */
using Talmevel.Data.Public;
using System;

namespace Talmevel.Data.Core.Repositories
{
    public interface IRTMPStreamRepository<TItem> : IRepository<string, TItem>
    {
        RepositoryItemResult<System.Collections.Generic.IEnumerable<Guid>> GetAllAssociatedStreams(string streamKey, RepositoryRequestContext context);

        RepositoryItemResult<string> GetAffiliationDescriptor(string streamKey, RepositoryRequestContext context);
    }
}
