namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// A Repository for Session change sets
    /// </summary>
    public interface ISessionChangeSetRepository : IRepository<Guid, SessionChangeSet>, IRepositoryQuery<SessionChangeSet, PagingParameters, SessionChangeSetFilter>
    {
        /// <summary> Gets the change set data to verify it's expected state.  If the data is not in this state then this method
        /// assumes it can  be safely executed many times without out change to the result. 
        /// If the data is in this state, and the update fails that is a returned as false.</summary>
        /// <param name="changeSet">The id of the changeset to commit</param>
        /// <param name="context">The repository request context</param>
        /// <returns>Return the same changeset</returns>
        RepositoryItemResult<SessionChangeSet> CommitChanges(SessionChangeSet changeSet, RepositoryRequestContext context);

        /// <summary>
        /// Sets the owner for the sessions
        /// </summary>
        /// <param name="changeSetId">The change set id.</param>
        /// <param name="newOwnerId">The new owner id.</param>
        /// <param name="context">The DataAccess context.</param>
        /// <returns>Returns the number of sessions updated.</returns>  
        RepositoryItemResult<SessionChangeSet> UpdateOwner(Guid changeSetId, Guid? newOwnerId, RepositoryRequestContext context);
    }
}
