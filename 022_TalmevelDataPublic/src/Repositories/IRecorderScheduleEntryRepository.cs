namespace Talmevel.Data.Public.Repositories
{
    using System;
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;

    /// <summary> Represents operations with RecorderScheduleEntry entities </summary>
    public interface IRecorderScheduleEntryRepository : IRepository<Guid, RecorderScheduleEntry>, IRepositoryQuery<RecorderScheduleEntry, PagingParameters, RecorderScheduleEntryFilter>
    {
        /// <summary>
        /// Create a schedule entry. If resolveConflicts is true, when a schedule entry has a time range that conflicts with another entry, the entry will be modified to resolve the conflict. Additionally, the entry is modified to honor the maximum limit on delay times.
        /// </summary>
        /// <param name="source">The new schedule entry.</param>
        /// <param name="resolveConflicts">Whether to resolve time range conflicts instead of throwing an error.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>RepositoryItemResult containing the new schedule entry.</returns>
        RepositoryItemResult<RecorderScheduleEntry> Create(RecorderScheduleEntry source, bool resolveConflicts, RepositoryRequestContext context);

        /// <summary>
        /// Update a schedule entry. If resolveConflicts is true, when a schedule entry has a time range that conflicts with another entry, the entry will be modified to resolve the conflict. Additionally, the entry is modified to honor the maximum limit on delay times.
        /// </summary>
        /// <param name="source">The updated schedule entry.</param>
        /// <param name="resolveConflicts">Whether to resolve time range conflicts instead of throwing an error.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>RepositoryItemResult containing the updated schedule entry.</returns>
        RepositoryItemResult<RecorderScheduleEntry> Update(RecorderScheduleEntry source, bool resolveConflicts, RepositoryRequestContext context);

        /// <summary>
        /// Get legacy api scheduled recording
        /// </summary>
        /// <param name="sessionId">Session Guid</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The scheduled recording.</returns>
        RepositoryItemResult<ScheduledRecording> GetScheduledRecordingPublic(Guid sessionId, RepositoryRequestContext context);

        /// <summary>
        /// Update legacy api scheduled recording
        /// </summary>
        /// <param name="sessionId">Session Guid</param>
        /// <param name="scheduledRecordingUpdate">Required values for update</param>
        /// <param name="resolveConflicts">Whether to resolve time range conflicts instead of throwing an error.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The scheduled recording update.</returns>
        RepositoryItemResult<ScheduledRecording> UpdateScheduledRecordingPublic(Guid sessionId, ScheduledRecordingUpdate scheduledRecordingUpdate, bool resolveConflicts, RepositoryRequestContext context);

        /// <summary>
        /// Delete legacy api scheduled recording
        /// </summary>
        /// <param name="sessionId">Session Guid</param>
        /// <param name="context">The repository context.</param>
        /// <returns>Session on successful deletion</returns>
        RepositoryItemResult<Guid> DeleteScheduledRecordingPublic(Guid sessionId, RepositoryRequestContext context);

        /// <summary>
        /// Create legacy api scheduled recording
        /// </summary>
        /// <param name="createValues">The values to create the ScheduledRecording with.</param>
        /// <param name="resolveConflicts">Whether to resolve time range conflicts instead of throwing an error.</param>
        /// <param name="context">The repository context.</param>
        /// <returns>The scheduled recording.</returns>
        RepositoryItemResult<ScheduledRecording> CreateScheduledRecordingPublic(ScheduledRecordingCreate createValues, bool resolveConflicts, RepositoryRequestContext context);
    }
}
