/*
 * Looks up one Webex recording by id through the XML API and turns the single match into a
 * recording info object with one downloadable file entry. When a creation time is known, the
 * search is narrowed to a two-hour window around it. The object is then enriched: the REST API
 * supplies the host display name and, for non-personal meetings, the meeting start time, and the
 * XML API supplies the attendees. A description is generated from the collected fields. Each
 * failed step is logged, and the result object reports a missing download URL separately from
 * other failures.
 */
using Newtonsoft.Json;
using Talmevel.MeetingImport.Lib.Clients.WebexIntegration;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api.Webex.Rest;
using Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talmevel.Log.Application;
using Logger = Talmevel.Log.Application.ApplicationLogger;

namespace Talmevel.MeetingImport.Lib.Manager
{
    public class WebexRecordingManager
    {
        private readonly WebexXmlApiClient xmlClient;
        private readonly WebexRestApiClient jsonClient;
        private readonly TimeZoneInfo timeZoneInfo;

        public WebexRecordingManager(WebexXmlApiClient xmlClient, WebexRestApiClient jsonClient, TimeZoneInfo timeZoneInfo)
        {
            this.xmlClient = xmlClient;
            this.jsonClient = jsonClient;
            this.timeZoneInfo = timeZoneInfo;
        }

        /// <summary>
        /// Runs its checks in sequence: any failed step clears success, so every later block is
        /// skipped.
        /// </summary>
        public async Task<GetWebexRecordingInfoResult> GetWebexRecordingInfoAsync(string recordingId, DateTime? recordingCreateTime)
        {
            WebexRecordingInfo webexRecording = null;
            var success = true;
            var recordingHasDownloadUrl = true;

            DateTime? startrange = null;
            DateTime? endrange = null;

            // Builds a window of one hour on each side, so a creation time of 10:00 searches 09:00
            // to 11:00. Without a creation time, both bounds stay null and are passed on as null.
            if (recordingCreateTime != null)
            {
                startrange = recordingCreateTime - TimeSpan.FromHours(1);
                endrange = recordingCreateTime + TimeSpan.FromHours(1);
            }

            var listRecordings = await xmlClient.GetRecordingsAsync(startrange, endrange, recordingId, 1).ConfigureAwait(false);

            if (listRecordings.ResponseStatus != HttpApiResponseStatus.Success)
            {
                Logger.LogSafe(EventDefinition.WebexRecordingManager_GetWebexRecordingInfoAsync_Failure_LstRecording, recordingId);
                success = false;
            }

            if (success )
            {
                // Exactly one match is required. Zero matches and several matches both fail, so
                // index 0 below is only read when the list holds exactly one entry.
                if (listRecordings.WebexRecordings.Count != 1)
                {
                    Logger.LogSafe(EventDefinition.WebexRecordingManager_GetWebexRecordingInfoAsync_Unexpected_Count, listRecordings.WebexRecordings.Count, recordingId);
                    success = false;
                }
            }

            WebexRecording webexEntry = null;
            if (success)
            {
                webexEntry = listRecordings.WebexRecordings[0];
                // An empty or whitespace-only host file URL is the only case that clears
                // recordingHasDownloadUrl. Every other failure leaves it true.
                if (string.IsNullOrWhiteSpace(webexEntry.HostFileUrl))
                {
                    Logger.LogSafe(EventDefinition.WebexRecordingManager_GetWebexRecordingInfoAsync_NoDownloadUrl, recordingId);
                    success = false;
                    recordingHasDownloadUrl = false;
                }
            }

            if (success)
            {
                // HostName and HostEmail both start out as HostID, and HostName may be replaced
                // later from the REST response. A missing size becomes -1. EndTime is creation
                // time plus duration, so 10:00 plus 45 minutes gives 10:45. A missing creation
                // time falls back to DateTime.MinValue and a missing duration to zero.
                webexRecording = new WebexRecordingInfo
                {
                    RecordingId = webexEntry.RecordingID,
                    Title = webexEntry.Name,
                    MeetingId = webexEntry.SessionKey,
                    HostName = webexEntry.HostID,
                    HostEmail = webexEntry.HostID,
                    RecordingStartTime = webexEntry.CreateTime,
                    RecordingDuration = webexEntry.Duration,
                    RecordingFile = new RecordingFile
                    {
                        DownloadUrl = webexEntry.HostFileUrl,
                        FileName = "webex.mp4",
                        FileSize = webexEntry.Size ?? -1,
                        Type = ZoomFileType.PrimaryStream,
                        StartTime = webexEntry.CreateTime ?? DateTime.MinValue,
                        EndTime = (webexEntry.CreateTime ?? DateTime.MinValue) + (webexEntry.Duration ?? TimeSpan.Zero),
                        RecordingType = null,
                    }
                };

                // Must run before the description is built, because it can set HostName and
                // MeetingStartTime, which the description reads.
                UpdateMeetingInfo(webexEntry, ref webexRecording);
                webexRecording.MeetingParticipants = await this.GetMeetingParticipants(webexEntry).ConfigureAwait(false);

                var descriptionGenerator = new DescriptionGenerator(MeetingProviderType.Webex, timeZoneInfo);
                // The participant list here is never null, because GetMeetingParticipants returns
                // an empty list when it finds nothing.
                webexRecording.Description = descriptionGenerator.GetDescription(
                    Shared.ContentLanguage.English_USA,
                    webexRecording.MeetingId,
                    webexRecording.HostName,
                    webexRecording.MeetingStartTime,
                    webexRecording.RecordingStartTime,
                    webexRecording.RecordingDuration, "", "", null, null,
                    webexRecording.MeetingParticipants.Select(participant => participant.Name).ToList()
                );
            }

            // The info object is returned only on success, so callers get null for every failure.
            return new GetWebexRecordingInfoResult(success, recordingHasDownloadUrl, success ? webexRecording : null);
        }

        /// <summary>
        /// Returns an empty list when the attendee call fails or yields no attendees. Otherwise it
        /// returns the client's list itself.
        /// </summary>
        private async Task<List<MeetingParticipant>> GetMeetingParticipants(WebexRecording recording)
        {
            var meetingParticipants = new List<MeetingParticipant>();

            var lstParticipant = await xmlClient.GetMeetingAttendeeAsync(recording.SessionKey, 1).ConfigureAwait(false);
            if (lstParticipant.ResponseStatus == HttpApiResponseStatus.Success && lstParticipant.WebexMeetingAttendees.Any())
            {
                meetingParticipants = lstParticipant.WebexMeetingAttendees;
            }

            return meetingParticipants;
        }

        /// <summary>
        /// Waits for each call to finish before reading its Result.
        /// </summary>
        private void UpdateMeetingInfo(WebexRecording recording, ref WebexRecordingInfo recordingInfo)
        {
            var meetingResponse = jsonClient.GetAMeetingAsync(recording.MeetingUuid);
            Task.WaitAll(meetingResponse);
            // When the REST call fails, nothing is changed and session info is not fetched, so
            // IsPersonalMeetingRoom and MeetingStartTime keep their earlier values.
            if (meetingResponse.Result.Item1 == HttpApiResponseStatus.Success)
            {
                if (! String.IsNullOrEmpty(meetingResponse.Result.Item2.hostDisplayName))
                {
                    recordingInfo.HostName = meetingResponse.Result.Item2.hostDisplayName;
                }

                //According to Webex documentation, the "start" property in the response is only supposed to specify the actual start time for personal meeting rooms.
                //But, the response contains the scheduled start time for non-personal meetings, so we perform an additional check on personal meeting rooms.
                var responseSessionInfo = xmlClient.GetSessionInfoAsync(recording.SessionKey);
                Task.WaitAll(responseSessionInfo);
                if (responseSessionInfo.Result.ResponseStatus == HttpApiResponseStatus.Success)
                {
                    recordingInfo.IsPersonalMeetingRoom = responseSessionInfo.Result.IsPersonalMeetingRoom;

                    // The REST start is used only for non-personal rooms, and only when it is
                    // earlier than the recording's creation time. A start of 09:55 with a
                    // recording created at 10:00 is adopted, while a start of 10:05 is ignored. If
                    // CreateTime is null, the lifted comparison is false and the start is not
                    // used.
                    if (responseSessionInfo.Result.IsPersonalMeetingRoom == false)
                    {
                        if (meetingResponse.Result.Item2.start < recording.CreateTime)
                        {
                            recordingInfo.MeetingStartTime = meetingResponse.Result.Item2.start;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the outcome of a recording lookup. HasHostDownloadUrl is false only when the single
    /// match lacked a host file URL. WebexRecordingInfo is null whenever Success is false.
    /// </summary>
    public class GetWebexRecordingInfoResult
    {
        public bool Success { get; private set; } = false;
        public bool HasHostDownloadUrl { get; private set; } = false;
        public WebexRecordingInfo WebexRecordingInfo { get; private set; } = null;

        public GetWebexRecordingInfoResult(bool success, bool hasHostDownloadUrl, WebexRecordingInfo webexRecordingInfo)
        {
            Success = success;
            HasHostDownloadUrl = hasHostDownloadUrl;
            WebexRecordingInfo = webexRecordingInfo;
        }
    }
}
