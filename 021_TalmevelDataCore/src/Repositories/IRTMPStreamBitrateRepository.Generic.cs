/*
 * Extends the Guid-keyed repository with segment bookkeeping per bitrate. It reads the next
 * segment id as an int, registers a segment by its TimeSpan duration, and reads all segment
 * durations.
 */
using Talmevel.Data.Public;
using System;

namespace Talmevel.Data.Core.Repositories
{
    public interface IRTMPStreamBitrateRepository<TItem> : IRepository<Guid, TItem>
    {
        RepositoryItemResult<int> GetNextAvailableSegmentId(Guid bitrateId, RepositoryRequestContext context);

        RepositoryItemResult<Guid> RegisterNextSegmentAvailable(Guid bitrateId, TimeSpan chunkDuration, RepositoryRequestContext context);

        RepositoryItemResult<System.Collections.Generic.IEnumerable<TimeSpan>> GetAllSegmentDurations(Guid bitrateId, RepositoryRequestContext context);
    }
}
