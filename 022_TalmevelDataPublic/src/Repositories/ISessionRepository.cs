/*
 * Declares the session store contract, covering keyed CRUD by Guid, paged queries, batch lifecycle
 * actions over sets of ids, public read and update, sorted search, meeting participants,
 * in-progress sessions, quiz blocking and caption management. Every method takes a
 * RepositoryRequestContext as its last argument. Results come back wrapped in RepositoryItemResult
 * or RepositoryQueryResult rather than as raw models.
 */
namespace Talmevel.Data.Public.Repositories
{
    using Filters;
    using Models;
    using Models.Sort;
    using static Models.Sort.SortFields;
    using Talmevel.Shared;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Implementing IRepositoryQuery twice lets callers pick the query overload by passing either
    /// an AccessItemFilter or a SessionFilter, each with the same PagingParameters.
    /// </summary>
    public interface ISessionRepository : IRepository<Guid, Session>,
        IRepositoryQuery<Session, PagingParameters, AccessItemFilter>,
        IRepositoryQuery<Session, PagingParameters, SessionFilter>
    {
        /// <summary>
        /// Each batch method wraps a sequence of per-id results inside one outer result, so a call
        /// can report an overall outcome and still give each Guid its own outcome.
        /// </summary>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchErase(IEnumerable<Guid> ids, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchRestore(IEnumerable<Guid> ids, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchRetain(IEnumerable<Guid> ids, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchApproveRetentionAction(IEnumerable<Guid> ids, RepositoryRequestContext context);

        /// <summary>
        /// The single nullable retentionPolicyId is passed once for the whole set of ids.
        /// </summary>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchSetDeliveryRetentionPolicies(Guid? retentionPolicyId, IEnumerable<Guid> ids, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchRestoreFromArchive(IEnumerable<Guid> ids, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchPermanentlyDeleteArchived(IEnumerable<Guid> ids, RepositoryRequestContext context);

        RepositoryItemResult<Session> GetSessionPublic(Guid id, RepositoryRequestContext context);

        RepositoryItemResult<Session> UpdateSessionPublic(Guid id, SessionUpdate updateValues, RepositoryRequestContext context);

        /// <summary>
        /// Search and in-progress listing page by page number alone, with no page size argument,
        /// and sort by a SessionSortFields value and order.
        /// </summary>
        RepositoryQueryResult<Session> SearchSessions(
            int pageNumber,
            SessionSortFields sortField,
            SortBase.SortOrder sortOrder,
            string searchQuery,
            List<string> userRequestedFields,
            RepositoryRequestContext context);

        RepositoryQueryResult<SessionMeetingParticipant> GetMeetingParticipantsForSession(Guid id, RepositoryRequestContext context);

        RepositoryQueryResult<Session> GetInProgressSessions(
            bool liveSessions,
            int pageNumber,
            SessionSortFields sortField,
            SortBase.SortOrder sortOrder,
            RepositoryRequestContext context);

        RepositoryItemResult<SessionsWithQuizBlockingMode> BlockSessionOnQuizReporting(Guid deliveryId, RepositoryRequestContext context);

        /// <summary>
        /// The caption file arrives as a Stream with an optional language, and the outcome comes
        /// back as a wrapped bool.
        /// </summary>
        RepositoryItemResult<bool> AddCaptionsToEditedSession(Guid sessionId, ContentLanguage? language, System.IO.Stream captionFile, RepositoryRequestContext context);

        RepositoryItemResult<bool> DeleteCaptionsForSession(Guid sessionId, RepositoryRequestContext context);
    }
}
