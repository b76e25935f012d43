namespace Talmevel.Data.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using Talmevel.Data.Public;
    using Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs;

    public interface IMeetingImportDiagnosticsRepository
    {
        /// <summary>
        /// Gets all imports for a given external provider, meeting (entity), or specific instance of a meeting.
        /// </summary>
        RepositoryItemResult<List<MeetingImportRecordingInfo>> Get(
            Guid externalProviderPublicId,
            MeetingImportType meetingImportType,
            Guid? entityId,
            string meetingId,
            string recordingId,
            RepositoryRequestContext context
        );
    }
}
