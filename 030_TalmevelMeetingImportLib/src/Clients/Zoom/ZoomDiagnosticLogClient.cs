/*
 * Writes and reads diagnostic log entries for Zoom recording sessions in a content store, using
 * paths built from the affiliation, account id, meeting id and a uuid-and-timestamp string of the
 * recording. Writes go through MeetingIntegrationLogClient with a retry policy, reads list the
 * recording's folder, and recording discovery lists the meeting folder's subfolders and turns each
 * name back into a ZoomRecordingIdentifier by URL-decoding and parsing it. Everything is static
 * with no shared state; the write and read paths skip work when the meeting id is missing or not
 * positive.
 */
using Talmevel.Log.Application;
using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.Shared.Locations;
using Talmevel.Storage.Clients;
using Talmevel.Storage.ContentStore.Common;
using Polly;
using System;
using System.Collections.Generic;
using System.Net;

namespace Talmevel.MeetingImport.Lib.Clients.Zoom
{
    public class ZoomDiagnosticLogClient
    {
        /// <summary>
        /// Store a log for a Zoom Recording session
        /// </summary>
        public static bool LogEventForRecording<T>(ZoomRecordingIdentifier recordingIdentifier, Guid affiliationPublicId, string zoomAccountId, ContentStoreArguments contentStoreArguments, T eventLog)
        {
            bool isStored = false;
            // A null, zero or negative meeting id means nothing is written and false is returned.
            if (recordingIdentifier.MeetingId.HasValue && recordingIdentifier.MeetingId.Value > 0)
            {
                string fileDestination = FileLocations.GetZoomDiagnosticLogFilePath(
                    affiliationPublicId,
                    zoomAccountId,
                    recordingIdentifier.MeetingId.Value,
                    recordingIdentifier.ToUuidAndTimestampOnlyString(),
                    DateTime.UtcNow);

                int retryCount = 3;

                // Only a false result triggers a retry; exceptions thrown by the write are not
                // handled by this policy and propagate. With 3 retries there are up to 4 attempts,
                // waiting 500, 1000 and 2000 ms (500 * 2^(attempt-1)) between them, and the
                // synchronous policy blocks the calling thread during each wait.
                var retryPolicy = Policy
                    // Retry if upload didn't succeed
                    .HandleResult<bool>(success => !success)
                    // Exponential Backoff:
                    .WaitAndRetry(retryCount, retryAttempt => TimeSpan.FromMilliseconds(500 * Math.Pow(2, (retryAttempt - 1))));

                // Returns the result of the last attempt, so false once all four writes have
                // failed.
                isStored = retryPolicy.Execute(() => MeetingIntegrationLogClient.WriteLogToLocation(fileDestination, eventLog, contentStoreArguments));
            }
            return isStored;
        }

        /// <summary>
        /// Get all logs for a Zoom Recording session
        /// </summary>
        public static Dictionary<string, T> GetEventsForRecording<T>(ZoomRecordingIdentifier recordingIdentifier, Guid affiliationPublicId, string zoomAccountId, ContentStoreArguments contentStoreArguments)
        {
            Dictionary<string, T> logEvents = new Dictionary<string, T>();
            // Without a positive meeting id the empty dictionary is returned rather than null.
            if (recordingIdentifier.MeetingId.HasValue && recordingIdentifier.MeetingId > 0)
            {
                logEvents = MeetingIntegrationLogClient.GetLogsInDirectory<T>(
                    FileLocations.GetZoomDiagnosticLogRecordingFolderPath(
                        affiliationPublicId,
                        zoomAccountId,
                        recordingIdentifier.MeetingId.Value,
                        recordingIdentifier.ToUuidAndTimestampOnlyString()),
                    contentStoreArguments);
            }

            return logEvents;
        }

        /// <summary>
        /// Return all of the Zoom recording session logs availble for a meeting instance
        /// </summary>
        public static List<ZoomRecordingIdentifier> GetRecordingsWithLogsForMeetingId(long meetingId, Guid affiliationPublicId, string zoomAccountId, ContentStoreArguments contentStoreArguments)
        {
            List<ZoomRecordingIdentifier> recordings = new List<ZoomRecordingIdentifier>();

            // Unlike the other two methods, no meeting id check is made here; the given id is used
            // as is.
            string meetingFolderPath = FileLocations.GetZoomDiagnosticLogMeetingFolderPath(affiliationPublicId, zoomAccountId, meetingId);
            List<string> recordingFolders = MeetingIntegrationLogClient.GetFoldersInDirectory(meetingFolderPath, contentStoreArguments);

            foreach (var recordingFolder in recordingFolders)
            {
                ZoomRecordingIdentifier recordingIdentifier;
                if (TryDecodeZoomLogFolderName(recordingFolder, out recordingIdentifier))
                {
                    // The parsed identifier gets its meeting id from the argument, since the
                    // folder name is parsed on its own.
                    recordingIdentifier.MeetingId = meetingId;
                    recordings.Add(recordingIdentifier);
                }
                else
                {
                    // Folders whose names cannot be decoded are logged and skipped, so one bad
                    // folder does not stop the listing.
                    Logger.LogSafe(EventDefinition.ZoomDiagnosticLogClient_GetRecordingsWithLogsForMeetingId_Error, recordingFolder, meetingFolderPath);
                }
            }

            return recordings;
        }

        private static bool TryDecodeZoomLogFolderName(string folderName, out ZoomRecordingIdentifier recordingIdentifier)
        {
            bool isValid = false;
            recordingIdentifier = null;
            try
            {
                // Folder names are URL-decoded once before parsing; for example, '%2F' in a name
                // becomes '/'.
                string urlDecoded = WebUtility.UrlDecode(folderName);
                if (ZoomRecordingIdentifier.TryParse(urlDecoded, out recordingIdentifier))
                {
                    isValid = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception during decoding or parsing is logged and reported as an invalid
                // name.
                Logger.LogSafe(EventDefinition.ZoomDiagnosticLogClient_TryDecodeZoomLogFolderName_Exception, folderName, ex);
            }
            return isValid;
        }
    }
}
