/*
 * Writes and lists Teams diagnostic log files in a content store under paths built from
 * successively more identifiers: affiliation and provider, then entity, meeting name and recording
 * name. Each method asks FileLocations for the path at one level and passes the write or listing
 * to MeetingIntegrationLogClient together with the caller's store arguments. Listing the folders
 * one level down lets a caller walk from tenant to entity to meeting to recording and then read
 * that recording's events.
 */
using Talmevel.Shared.Locations;
using System;
using System.Collections.Generic;
using Talmevel.Storage.ContentStore.Common;
using Polly;
using Talmevel.Storage.Clients;

namespace Talmevel.MeetingImport.Lib.Clients.Microsoft.Teams
{
    public class TeamsDiagnosticLogClient
    {
        /// <summary>
        /// Writes one event for a recording and reports whether the write succeeded.
        /// </summary>
        public static bool LogEventForRecording<T>(
            Guid affiliationPublicId,
            Guid externalProviderPublicId,
            Guid entityPublicId,
            string meetingName,
            string recordingName,
            ContentStoreArguments contentStoreArguments,
            T eventLog)
        {
            // Computed once, before any retry, so every attempt targets the same destination. The
            // current UTC time goes into the name.
            string fileDestination = FileLocations.GetTeamsDiagnosticLogRecordingEventFileName(
                    affiliationPublicId,
                    externalProviderPublicId,
                    entityPublicId,
                    meetingName,
                    recordingName,
                    DateTime.UtcNow);

            var maxAttemptsCount = 3;

            // The write runs once. While it returns false, it is retried up to three more times
            // after waits of 500, 1000 and 2000 ms (500·2^(n−1) for retry n), so there are at most
            // four attempts and 3.5 s of waiting. Exceptions are not handled by this policy and
            // propagate.
            var policy = Policy.HandleResult<bool>(success => !success)
                .WaitAndRetry(
                    maxAttemptsCount,
                    retryAttempt => TimeSpan.FromMilliseconds(500 * Math.Pow(2, retryAttempt - 1)));

            // Returns the last attempt's result, so false means all four attempts failed.
            return policy.Execute(
                () => MeetingIntegrationLogClient.WriteLogToLocation<T>(
                    fileDestination,
                    eventLog,
                    contentStoreArguments));
        }

        public static Dictionary<string, T> GetEventsForRecording<T>(
            Guid affiliationPublicId,
            Guid externalProviderPublicId,
            Guid entityPublicId,
            string meetingName,
            string recordingName,
            ContentStoreArguments contentStoreArguments)
        {
            string dir = FileLocations.GetTeamsDiagnosticLogRecordingPath(
                affiliationPublicId,
                externalProviderPublicId,
                entityPublicId,
                meetingName,
                recordingName);

            // Returns the logs in the recording's folder as a string-keyed dictionary of T.
            return MeetingIntegrationLogClient.GetLogsInDirectory<T>(
                dir,
                contentStoreArguments);
        }

        public static List<string> GetRecordingNamesForMeetingName(
            Guid affiliationPublicId,
            Guid externalProviderPublicId,
            Guid entityPublicId,
            string meetingName,
            ContentStoreArguments contentStoreArguments)
        {
            string dir = FileLocations.GetTeamsDiagnosticLogMeetingPath(
                affiliationPublicId,
                externalProviderPublicId,
                entityPublicId,
                meetingName);

            // Subfolders of one meeting's path, returned as recording names.
            return MeetingIntegrationLogClient.GetFoldersInDirectory(dir, contentStoreArguments);
        }

        public static List<string> GetMeetingNamesForEntityPublicId(
            Guid affiliationPublicId,
            Guid externalProviderPublicId,
            Guid entityPublicId,
            ContentStoreArguments contentStoreArguments)
        {
            string dir = FileLocations.GetTeamsDiagnosticLogEntityPath(
                affiliationPublicId,
                externalProviderPublicId,
                entityPublicId);

            // Subfolders of one entity's path, returned as meeting names.
            return MeetingIntegrationLogClient.GetFoldersInDirectory(dir, contentStoreArguments);
        }

        public static List<string> GetEntityPublicIdsForTeamsTenantId(
            Guid affiliationPublicId,
            Guid externalProviderPublicId,
            ContentStoreArguments contentStoreArguments)
        {
            string dir = FileLocations.GetTeamsDiagnosticLogTenantPath(
                affiliationPublicId,
                externalProviderPublicId);

            // Subfolders of the affiliation and provider path, returned as entity public IDs.
            return MeetingIntegrationLogClient.GetFoldersInDirectory(dir, contentStoreArguments);
        }
    }
}
