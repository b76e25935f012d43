using System;
using System.Collections.Generic;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository for RTMPStreams
    /// </summary>
    public interface IRTMPStreamRepository
    {
        /// <summary>
        /// Creates a new RTMP Stream
        /// </summary>
        /// <param name="deliveryPublicId">The delivery that this RTMP stream was created for</param>
        /// <param name="streamType">Type of stream</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the RTMP stream if successful</returns>
        RepositoryItemResult<RTMPStream> Create(Guid deliveryPublicId, StreamType streamType, RepositoryRequestContext context);

        /// <summary>
        /// Get an RTMP Stream
        /// </summary>
        /// <param name="streamKey">The RTMP stream key as provided by the RTMP server</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the RTMP stream if successful</returns>
        RepositoryItemResult<RTMPStream> Read(string streamKey, RepositoryRequestContext context);

        /// <summary>
        /// Updates the RTMP Stream
        /// </summary>
        /// <param name="rtmpStream">The RTMPStream to update</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the RTMP stream if successful</returns>
        RepositoryItemResult<RTMPStream> Update(RTMPStream rtmpStream, RepositoryRequestContext context);

        /// <summary>
        /// Delete the RTMP stream
        /// </summary>
        /// <param name="streamKey">The RTMP stream key as provided by the RTMP server</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing whether delete was successful</returns>
        RepositoryResult Delete(string streamKey, RepositoryRequestContext context);

        /// <summary>
        /// Gets all the RTMP stream of a particular delivery
        /// </summary>
        /// <param name="deliveryId">The delivery whose streams to retrieve</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing an enumerable of RTMPStreams</returns>
        RepositoryItemResult<IEnumerable<RTMPStream>> GetRTMPStreamsForDelivery(Guid deliveryId, RepositoryRequestContext context);

        /// <summary>
        /// Gets the affiliation descriptor for the rtmp stream
        /// </summary>
        /// <param name="streamKey">The RTMP stream key as provided by the RTMP server</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing affiliation descriptor if successful</returns>
        RepositoryItemResult<string> GetAffiliationDescriptor(string streamKey, RepositoryRequestContext context);

        /// <summary>
        /// Reads streams that are Finalized and recent
        /// </summary>
        /// <param name="lastUpdateOlderThan">Age of oldest update</param>
        /// <param name="pagingOptions">Paging options</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing an enumerable of RTMPStreams</returns>
        RepositoryItemResult<IEnumerable<RTMPStream>> GetFinalizedRTMPStreamsByLastUpdatedLaterThan(TimeSpan lastUpdateOlderThan, PagingOptions pagingOptions, RepositoryRequestContext context);

        /// <summary>
        /// Gets all associated RTMP streams from live resource id (stream key)
        /// </summary>
        /// <param name="streamKey">The RTMP stream key as provided by the RTMP server</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing an enumerable of Guids representing the IDs of all associated streams</returns>
        RepositoryItemResult<IEnumerable<Guid>> GetAllAssociatedStreams(string streamKey, RepositoryRequestContext context);

        /// <summary>
        /// Retrieves RTMP streams that are eligible for reaping
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing an enumerable of RTMPStreams</returns>
        RepositoryItemResult<IEnumerable<RTMPStream>> GetStreamsEligibleForReaping(RepositoryRequestContext context);

        /// <summary>
        /// Retrieves RTMPStreams associated with deliveries that were deleted
        /// </summary>
        /// <param name="pagingOptions">Represents how to page through results</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing an enumerable of RTMPStreams</returns>
        RepositoryItemResult<IEnumerable<RTMPStream>> GetStreamsEligibleForPurging(PagingOptions pagingOptions, RepositoryRequestContext context);
    }
}
