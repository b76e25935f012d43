/*
 * Declares storage for session change sets keyed by Guid. It inherits the generic and
 * filtered-query contracts and adds committing a change set and reassigning its owner.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;

    /// <summary>
    /// Interface for session change sets.
    /// </summary>
    public interface IChangeSetRepository : IRepository<Guid, SessionChangeSet>, IRepositoryQuery<SessionChangeSet, PagingOptions, SessionChangeSetFilter>
    {
        RepositoryItemResult<SessionChangeSet> CommitChanges(SessionChangeSet changeSet, RepositoryRequestContext context);

        /// <summary>
        /// newOwnerId is nullable, so the signature allows a call with no new owner id. The updated
        /// change set is returned.
        /// </summary>
        RepositoryItemResult<SessionChangeSet> UpdateOwner(Guid changeSetId, Guid? newOwnerId, RepositoryRequestContext context);
    }
}
