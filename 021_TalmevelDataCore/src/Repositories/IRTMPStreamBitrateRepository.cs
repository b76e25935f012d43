using System;
using System.Collections.Generic;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository for RTMPStreamBitrates
    /// </summary>
    public interface IRTMPStreamBitrateRepository
    {
        /// <summary>
        /// Gets a bitrate from the database.
        /// </summary>
        /// <param name="id">Id to search for.</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the RTMP bitrate if successful</returns>
        RepositoryItemResult<RTMPStreamBitrate> Read(Guid id, RepositoryRequestContext context);

        /// <summary>
        /// Creates a new RTMP bitrate for the associated RTMP stream
        /// </summary>
        /// <param name="rtmpStreamKey">The RTMP stream key that this bitrate is associated with</param>
        /// <param name="bitrateSequenceNumber">Sequence number for this RTMP bitrate</param>
        /// <param name="hasAudio">Whether this bitrate has audio in it</param>
        /// <param name="hasVideo">Whether this bitrate has video in it</param>
        /// <param name="bitrate">The bitrate that this bitrate was encoded at</param>
        /// <param name="width">Desired width for video; non-null value required for video</param>
        /// <param name="height">Desired height for video; non-null value required for video</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Result containing the RTMP bitrate if successful</returns>
        RepositoryItemResult<RTMPStreamBitrate> Create(string rtmpStreamKey, int bitrateSequenceNumber, bool hasAudio, bool hasVideo, int bitrate, int? width, int? height, RepositoryRequestContext context);

        /// <summary>
        /// Delete all the associated RTMP bitrates
        /// </summary>
        /// <param name="rtmpStreamKey">The RTMP stream key that all the associated bitrates are associated with</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result representing success/failure</returns>
        RepositoryResult DeleteAllAssociatedBitrates(string rtmpStreamKey, RepositoryRequestContext context);

        /// <summary>
        /// Gets all bitrates from the database.
        /// </summary>
        /// <param name="rtmpStreamKey">RTMP stream key to search to search for.</param>
        /// <param name="context">Repository request context</param>
        /// <returns>Repository result containing list of associated bitrates</returns>
        RepositoryItemResult<IEnumerable<RTMPStreamBitrate>> GetRTMPBitratesForRTMPStream(string rtmpStreamKey, RepositoryRequestContext context);

        /// <summary>
        /// Gets the next available segment id for a stream bitrate
        /// </summary>
        /// <param name="bitrateId">Stream bitrate that is being check</param>
        /// <param name="context">Repository request context</param>
        /// <returns>RepositoryResult containing the next available segment id</returns>
        RepositoryItemResult<int> GetNextAvailableSegmentId(Guid bitrateId, RepositoryRequestContext context);

        /// <summary>
        /// Registers that the next segment is available and updates the last segment id
        /// </summary>
        /// <param name="bitrateId">Stream bitrate that is being check</param>
        /// <param name="chunkDuration">The duration of the last chunk added</param>
        /// <param name="context">Repository request context</param>
        /// <param name="refreshDataContext">Indicates whether the data context should be refreshed after the operation</param>
        /// <returns>RepositoryResult containing the next available segment id</returns>
        RepositoryItemResult<Guid> RegisterNextSegmentAvailable(Guid bitrateId, TimeSpan chunkDuration, RepositoryRequestContext context, bool refreshDataContext);

        /// <summary>
        /// Gets an enumerable of all segment durations for a given rtmp stream bitrate
        /// </summary>
        /// <param name="bitrateId">The bitrate to retrieve the segment durations for</param>
        /// <param name="context">Repository request context</param>
        RepositoryItemResult<IEnumerable<TimeSpan>> GetAllSegmentDurations(Guid bitrateId, RepositoryRequestContext context);
    }
}
