/*
 * Extends the Guid-keyed repository with committing a change set and reassigning its owner. The
 * signature allows a null newOwnerId.
 */
using Talmevel.Data.Public;
using System;

namespace Talmevel.Data.Core.Repositories
{
    public interface IChangeSetRepository<TChangeSet> : IRepository<Guid, TChangeSet>
    {
        RepositoryItemResult<TChangeSet> CommitChanges(TChangeSet changeSet, RepositoryRequestContext context);

        RepositoryItemResult<TChangeSet> UpdateOwner( Guid changeSetId, Guid? newOwnerId, RepositoryRequestContext context );
    }
}
