/*
 * Round-trips diagnostic import logs for Zoom and Teams recordings through a throwaway file-system
 * content store. Each client writes an event object, reads it back as the same type, and then
 * lists the keys it was stored under, level by level above the recording.
 */
using System;
using System.IO;
using System.Linq;
using Talmevel.MeetingImport.Lib.Clients.Microsoft.Teams;
using Talmevel.MeetingImport.Lib.Clients.Zoom;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.Storage.ContentStore.Common;
using Xunit;

namespace Talmevel.Tests.MeetingImport
{
    public class DiagnosticLogTests
    {
        /// <summary>
        /// A minimal event payload; Step is the only value the test checks after a write and read.
        /// </summary>
        public class ImportLog
        {
            public string Step { get; set; }
        }

        /// <summary>
        /// Each call makes a new, uniquely named folder under the temp path, so tests never see
        /// each other's logs; nothing here deletes the folders.
        /// </summary>
        private static ContentStoreArguments LogsStore() => ContentStoreArguments.CreateFromRootPath(
            5, Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, PreferredContentStoreType.UNC);

        [Fact]
        public void ZoomAndTeamsDiagnosticLogs_AreWrittenToTheLogsStore_AndListedBack()
        {
            var store = LogsStore();
            var affiliation = Guid.NewGuid();
            // The identifier is built from a uuid, a timestamp and meeting id 81234, the same id
            // later used to list recordings that have logs.
            Assert.True(ZoomRecordingIdentifier.TryCreate("abc/d==", "2024-03-04T10:01:00Z", 81234, out var recording));
            Assert.True(ZoomDiagnosticLogClient.LogEventForRecording(recording, affiliation, "acct", store, new ImportLog { Step = "downloaded" }));
            // Values.Single shows exactly one event was stored for the recording.
            Assert.Equal("downloaded", ZoomDiagnosticLogClient.GetEventsForRecording<ImportLog>(recording, affiliation, "acct", store).Values.Single().Step);
            var listed = ZoomDiagnosticLogClient.GetRecordingsWithLogsForMeetingId(81234, affiliation, "acct", store).Single();
            // The file-system (share) store keeps keys case-insensitively, so the folder comes back lower-cased.
            Assert.Equal(recording.ToUuidAndTimestampOnlyString(), listed.ToUuidAndTimestampOnlyString(), ignoreCase: true);
            // A default-constructed identifier is refused: the write returns false rather than
            // throwing.
            Assert.False(ZoomDiagnosticLogClient.LogEventForRecording(new ZoomRecordingIdentifier(), affiliation, "acct", store, new ImportLog()));

            var provider = Guid.NewGuid();
            var entity = Guid.NewGuid();
            // Teams logs are keyed by affiliation, provider, entity, meeting name and recording
            // name, and each listing below returns the names found one level up from the keys it
            // is given.
            Assert.True(TeamsDiagnosticLogClient.LogEventForRecording(affiliation, provider, entity, "weekly", "rec-1", store, new ImportLog { Step = "queued" }));
            Assert.Equal("queued", TeamsDiagnosticLogClient.GetEventsForRecording<ImportLog>(affiliation, provider, entity, "weekly", "rec-1", store).Values.Single().Step);
            Assert.Equal(new[] { "rec-1" }, TeamsDiagnosticLogClient.GetRecordingNamesForMeetingName(affiliation, provider, entity, "weekly", store));
            Assert.Equal(new[] { "weekly" }, TeamsDiagnosticLogClient.GetMeetingNamesForEntityPublicId(affiliation, provider, entity, store));
            // Entity ids come back in their Guid string form.
            Assert.Equal(new[] { entity.ToString() }, TeamsDiagnosticLogClient.GetEntityPublicIdsForTeamsTenantId(affiliation, provider, store));
        }
    }
}
