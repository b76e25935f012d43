/*
 * Declares storage for session references, including keyed CRUD by Guid, paged filtered queries,
 * and creating, listing and breaking reference copies of a session.
 */
using Talmevel.Data.Public.Filters;
using Talmevel.Data.Public.Models;
using System;

namespace Talmevel.Data.Public.Repositories
{
    public interface ISessionReferenceRepository : IRepository<Guid, SessionReference>, IRepositoryQuery<SessionReference, PagingParameters, SessionReferenceFilter>
    {
        RepositoryItemResult<SessionReference> CreateReferenceCopy(SessionReferenceCopyCreate createData, RepositoryRequestContext context);

        /// <summary>
        /// Lists the reference copies of one source session, narrowed by excludeDeletedItems and
        /// paged by the given parameters.
        /// </summary>
        RepositoryQueryResult<SessionReference> ListReferenceCopies(Guid sessionId, bool excludeDeletedItems, PagingParameters paging, RepositoryRequestContext context);

        RepositoryResult BreakReferenceCopy(Guid referenceSessionId, RepositoryRequestContext context);
    }
}
