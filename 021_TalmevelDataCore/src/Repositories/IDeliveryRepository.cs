/*
 * Declares delivery storage keyed by Guid. It inherits the generic repository contracts and two
 * paged queries, one filtered by AccessItemFilter and one by SessionFilter. It adds batch
 * lifecycle operations that each take a set of delivery ids and return one result per id inside an
 * outer result. It also adds reads and commands for a single delivery covering meeting
 * participants, smart chapters, quiz blocking mode, multistream layout and archive status.
 */
namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Core.Models;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;
    using Talmevel.Media;
    using Talmevel.Shared;

    /// <summary>
    /// An interface of batch methods for interacting with Session data
    /// </summary>
    public interface IDeliveryRepository : IRepository<Guid, Delivery>,
        IRepositoryQuery<Delivery, PagingOptions, AccessItemFilter>, IRepositoryQuery<Delivery, PagingOptions, SessionFilter>
    {
        /// <summary>
        /// Erases the specified sessions as a batch
        /// </summary>
        /// <param name="ids">The session ids.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>An enumberable of repository item results.</returns>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchErase(IEnumerable<Guid> ids, RepositoryRequestContext context);

        /// <summary>
        /// Like the other batch methods here, takes a sequence of ids and returns an outer result
        /// that wraps one Guid result per id, so callers can check each item separately.
        /// </summary>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchRestore(IEnumerable<Guid> ids, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchRetain(IEnumerable<Guid> ids, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchApproveRetentionAction(IEnumerable<Guid> ids, RepositoryRequestContext context);

        /// <summary>
        /// The single policy id is passed for the whole set of delivery ids. It is nullable, so a
        /// call may pass none.
        /// </summary>
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchSetDeliveryRetentionPolicies(Guid? retentionPolicyId, IEnumerable<Guid> deliveryIds, RepositoryRequestContext context);

        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchRestoreFromArchive(IEnumerable<Guid> ids, RepositoryRequestContext context);
        
        RepositoryItemResult<IEnumerable<RepositoryItemResult<Guid>>> BatchPermanentlyDeleteArchived(IEnumerable<Guid> ids, RepositoryRequestContext context);

        /// <summary>
        /// Returns a query result rather than an item result, so the participants come back as a
        /// set of SessionMeetingParticipant items.
        /// </summary>
        RepositoryQueryResult<SessionMeetingParticipant> GetMeetingParticipantsForDelivery(Guid deliveryPublicId, RepositoryRequestContext context);

        /// <summary>
        /// Reads the smart chapters state for one delivery, while QueueSmartChapters returns its
        /// own SmartChaptersQueueResult.
        /// </summary>
        RepositoryItemResult<SmartChaptersInfo> GetSmartChaptersState(Guid deliveryPublicId, RepositoryRequestContext context);

        RepositoryItemResult<SmartChaptersQueueResult> QueueSmartChapters(Guid deliveryPublicId, RepositoryRequestContext context);

        RepositoryItemResult<SessionsWithQuizBlockingMode> GetSessionWithQuizBlockingModeForDelivery(Guid deliveryPublicId, RepositoryRequestContext context);

        /// <summary>
        /// selectedPreset is nullable while selectedType is required, and the outcome is reported
        /// only as a bool.
        /// </summary>
        RepositoryItemResult<bool> SetMultistreamDefaultLayout(Guid deliveryId, VideoPodcastType selectedType, VideoPodcastPreset? selectedPreset, RepositoryRequestContext context);

        RepositoryItemResult<DeliveryArchiveStatus> GetArchiveStatus(
            Guid deliveryPublicId, RepositoryRequestContext context);

        /// <summary>
        /// Returns the same archive status type as GetArchiveStatus, but looks it up from an invite
        /// id instead of a delivery id.
        /// </summary>
        RepositoryItemResult<DeliveryArchiveStatus> GetArchiveStatusByInviteId(
            Guid invitePublicId, RepositoryRequestContext context);
    }
}
