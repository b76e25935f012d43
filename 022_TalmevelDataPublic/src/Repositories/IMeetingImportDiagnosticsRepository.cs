namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public.Models;
    using Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs;

    /// <summary>
    /// Defines operations for retrieving data around external meeting candidates and recordings for diagnostic purposes.
    /// </summary>
    public interface IMeetingImportDiagnosticsRepository
    {
        /// <summary>
        /// Return candidates and recordings from the past 30 days for external providers, and filter
        /// based on whether it has run recording import or meeting import jobs.
        /// </summary>
        /// <param name="externalProviderPublicId">
        /// Public ID to filter by if the job is an assigned Entity, calendar-based Meeting
        /// Import job, or a list of candidate meetings from the provider.  In this case,
        /// the public ID will be of the external provider itself.
        /// </param>
        /// <param name="meetingImportType">
        /// Type of request being made.
        /// </param>
        /// <param name="entityId">
        /// Entity to filter by if the job is an assigned Entity or calendar-based Meeting
        /// Import job.
        /// </param>
        /// <param name="meetingId">
        /// Provider meeting to filter meeting and recording information with
        /// </param>
        /// <param name="recordingId">
        /// Provider recording to filter meeting and recording information with
        /// </param>
        /// <param name="context">Request context</param>
        /// <returns>
        /// List of meeting import query/diagnostics data for each provider requested
        /// </returns>
        RepositoryItemResult<List<MeetingImportRecordingInfo>> Get(Guid externalProviderPublicId, MeetingImportType meetingImportType, Guid? entityId, string meetingId, string recordingId, RepositoryRequestContext context);
    }
}
