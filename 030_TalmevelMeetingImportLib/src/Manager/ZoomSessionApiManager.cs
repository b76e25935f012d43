/*
 * Reads Zoom cloud recordings through the v2 REST API and turns them into session info for import.
 * A recording is fetched and filtered to one recording start, its files are mapped to typed
 * recording files, and streams are picked by the import experience level; host name, participants
 * and webinar Q&A are then added before a description is built. The listing methods page through
 * dashboard metrics or account recordings and split each meeting into one entry per recording
 * start, and deletion parses the same identifiers. API calls go through the base JSON client,
 * while downloads use a separate client after on-premises URL mapping.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Talmevel.Data.Public.Models.ZoomApi;
using Talmevel.Log.Application;
using Talmevel.MeetingImport.Lib.Clients;
using Talmevel.MeetingImport.Lib.Clients.Zoom;
using Talmevel.MeetingImport.Lib.Configuration;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api;
using Talmevel.MeetingImport.Lib.Models.Api.Zoom;
using Talmevel.MeetingImport.Lib.Utils;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Talmevel.Telemetry;

namespace Talmevel.MeetingImport.Lib.Manager
{
    /// <summary>
    /// The Zoom API (v2) calls of the meeting import. A recording is named by a compound
    /// <see cref="ZoomRecordingIdentifier"/>: the meeting instance UUID alone stands for all its recordings,
    /// and UUID plus recording start timestamp for the files of one recording. Files are downloaded through a
    /// <see cref="ZoomFileDownloadClient"/>, after the on-premises URL mapping.
    /// </summary>
    public class ZoomSessionApiManager : HttpJsonApiClient, IZoomSessionApiManager
    {
        private const string ApiPath = "/v2";
        /// <summary>
        /// Appended as page_size to every list request, so 650 items take three pages (300, 300,
        /// 50).
        /// </summary>
        private const int PageSize = 300;

        /// <summary>
        /// Keys are compared ignoring case, and two Zoom names share ActiveSpeaker; a recording
        /// type not listed here becomes the enum's default value in ToRecordingFile.
        /// </summary>
        private static readonly Dictionary<string, ZoomRecordingType> RecordingTypes = new Dictionary<string, ZoomRecordingType>(StringComparer.OrdinalIgnoreCase)
        {
            { "active_speaker", ZoomRecordingType.ActiveSpeaker },
            { "speaker_view", ZoomRecordingType.ActiveSpeaker },
            { "gallery_view", ZoomRecordingType.Gallery },
            { "audio_only", ZoomRecordingType.AudioOnly },
            { "shared_screen", ZoomRecordingType.SharedScreen },
            { "shared_screen_with_speaker_view", ZoomRecordingType.ActiveSpeakerWithSharedScreen },
            { "shared_screen_with_gallery_view", ZoomRecordingType.GalleryWithSharedScreen },
            { "audio_transcript", ZoomRecordingType.AudioTranscript },
            { "chat_file", ZoomRecordingType.ChatFile },
        };

        /// <summary>
        /// The single stream of a basic import, best first.
        /// </summary>
        private static readonly ZoomRecordingType[] SingleStreamPreference =
        {
            ZoomRecordingType.ActiveSpeakerWithSharedScreen, ZoomRecordingType.GalleryWithSharedScreen, ZoomRecordingType.ActiveSpeaker,
            ZoomRecordingType.Gallery, ZoomRecordingType.SharedScreen, ZoomRecordingType.AudioOnly
        };

        /// <summary>
        /// The primary (camera) stream of a standard import, best first; the shared screen is its secondary.
        /// </summary>
        private static readonly ZoomRecordingType[] PrimaryStreamPreference =
        {
            ZoomRecordingType.ActiveSpeaker, ZoomRecordingType.Gallery, ZoomRecordingType.GallerySecondary, ZoomRecordingType.AudioOnly
        };

        /// <summary>
        /// The single event definition under which every GET made by this class is logged on
        /// failure.
        /// </summary>
        private static readonly EventDefinition<string> GetEventDefinition = EventDefinition.MeetingImportLib_ZoomSessionApiManager_Get_Exception;

        /// <summary>
        /// Static, so all instances share it; the first constructor that obtains a client sets it
        /// and later ones keep it, and it stays null if every attempt failed.
        /// </summary>
        private static ITelemetryClient telemetryClient;

        /// <summary>
        /// Used only when building the description text.
        /// </summary>
        private readonly TimeZoneInfo timeZoneInfo;
        private readonly bool allowCorpZoomRecordings;
        /// <summary>
        /// May be null, which turns off the on-premises rejection and leaves download URLs
        /// unmapped.
        /// </summary>
        private readonly ZoomOnPremDownloadUrlMapper onPremDownloadMapper;
        private readonly ZoomFileDownloadClient downloadClient;

        /// <summary>
        /// Page shape of the past-meeting participants list; the lower-case property name matches
        /// the JSON field.
        /// </summary>
        private class ParticipantsPage : PagedResponse
        {
            public List<Participant> participants { get; set; }
        }

        /// <summary>
        /// allowCorpZoomRecordings lets recordings held on the organisation's own (on-premises) Zoom, which
        /// onPremDownloadMapper recognises, be imported; ignoreSslOnDownloads skips certificate checks on
        /// downloads only.
        /// </summary>
        public ZoomSessionApiManager(IHttpClientFactory httpClientFactory, IOAuthClient oAuthClient, TimeZoneInfo timeZoneInfo,
            bool allowCorpZoomRecordings, bool ignoreSslOnDownloads, ZoomOnPremDownloadUrlMapper onPremDownloadMapper)
            : base(httpClientFactory, oAuthClient, nameof(ZoomSessionApiManager), MeetingImportSettings.Default.ZoomApiUrl)
        {
            this.timeZoneInfo = timeZoneInfo;
            this.allowCorpZoomRecordings = allowCorpZoomRecordings;
            this.onPremDownloadMapper = onPremDownloadMapper;
            // Only downloads get the certificate-ignoring factory; API calls keep the injected
            // one, and both share the OAuth client.
            downloadClient = new ZoomFileDownloadClient(ignoreSslOnDownloads ? new HttpClientFactoryIgnoreSsl() : httpClientFactory, oAuthClient);
            try
            {
                telemetryClient = telemetryClient ?? BaseTelemetryClient.GetDefaultTelemetryClient();
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed so construction still completes, with
                // telemetry metrics then skipped.
                ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_ZoomSessionApiManager_InitializeTelemetry_Exception, ex);
            }
        }

        /// <summary>
        /// Main import path: each step below adds to the same ZoomSessionInfo, and any failure of
        /// the recording read ends it with that status and no info.
        /// </summary>
        public async Task<(HttpApiResponseStatus, ZoomSessionInfo)> GetZoomSessionInfoByRecordingIdAsync(
            string recordingId,
            string downloadToken,
            string hostEmailOverride,
            ZoomImportStreamExperienceLevel zoomImportStreamExperienceLevel,
            bool returnParticipants,
            bool preferClosedCaptionTranscripts)
        {
            // The download token is added to the file URLs inside this call, so the files mapped
            // below already carry it.
            var (status, recording) = await GetRecordingInformationAsync(recordingId, downloadToken).ConfigureAwait(false);
            if (status != HttpApiResponseStatus.Success)
            {
                return (status, null);
            }

            var files = (recording.RecordingFiles ?? new List<SessionRecordingFile>()).Select(ToRecordingFile).ToList();
            // A file counts as on-premises when the mapper changes its URL; a single such file
            // rejects the whole recording unless corporate recordings are allowed.
            if (!allowCorpZoomRecordings && onPremDownloadMapper != null && files.Any(f => onPremDownloadMapper.MapDownloadUrl(f.DownloadUrl) != f.DownloadUrl))
            {
                ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_ZoomSessionApiManager_OnPremRecordingRejected, recordingId);
                return (HttpApiResponseStatus.OnPremZoomRecording, null);
            }

            // Only MP4 and M4A files reach SelectStreams, which may re-mark shared screens as
            // secondary streams.
            var streams = SelectStreams(files.Where(f => f.Type == ZoomFileType.PrimaryStream).ToList(), zoomImportStreamExperienceLevel);
            if (!streams.Any())
            {
                return (HttpApiResponseStatus.NoMediaFilesFound, null);
            }

            // Captions are found by the generated name, which ends in the lower-cased file type,
            // so a CC file with id "x" is named "x.cc"; every other transcript file falls into
            // transcripts.
            var captions = files.Where(f => f.Type == ZoomFileType.Transcript && f.FileName.EndsWith(".cc", StringComparison.OrdinalIgnoreCase)).ToList();
            var transcripts = files.Where(f => f.Type == ZoomFileType.Transcript).Except(captions).ToList();
            // Start is the earliest stream start and duration runs to the latest stream end:
            // streams 10:00–10:50 and 10:01–10:52 give start 10:00 and 52 minutes.
            var recordingStart = streams.Min(f => f.StartTime);
            // The parse result is ignored, so a non-numeric meeting id leaves MeetingId at 0.
            long.TryParse(recording.MeetingId, out var meetingId);

            // HostName starts as the host email and is replaced below only if the user lookup
            // gives a name. Transcription files are the captions when they are preferred and
            // present, or when no other transcript exists; otherwise the other transcripts.
            var sessionInfo = new ZoomSessionInfo
            {
                Title = recording.Topic,
                HostId = recording.HostId,
                HostEmail = string.IsNullOrWhiteSpace(hostEmailOverride) ? recording.HostEmail : hostEmailOverride,
                HostName = recording.HostEmail,
                MeetingId = meetingId,
                RecordingId = recordingId,
                Type = (ZoomMeetingType)recording.Type,
                SessionStartTime = recording.StartTime,
                RecordingStartTime = recordingStart,
                RecordingDuration = streams.Max(f => f.EndTime) - recordingStart,
                RecordingFiles = streams,
                ChatFiles = files.Where(f => f.Type == ZoomFileType.ChatContents).ToList(),
                TranscriptionFiles = (preferClosedCaptionTranscripts && captions.Any()) || !transcripts.Any() ? captions : transcripts,
                TimelineFiles = files.Where(f => f.Type == ZoomFileType.Timeline).ToList(),
                ParticipantNames = new List<string>(),
                UserNameToEmailDictionary = new Dictionary<string, ZoomParticipantInfo>(),
            };

            var (hostStatus, host) = await GetUserInfoAsync(recording.HostId).ConfigureAwait(false);
            // The check on the joined names lets a host with only a first name through, and Trim
            // drops the trailing space, so "Ana" and "" give "Ana".
            if (hostStatus == HttpApiResponseStatus.Success && !string.IsNullOrWhiteSpace($"{host.first_name}{host.last_name}"))
            {
                sessionInfo.HostName = $"{host.first_name} {host.last_name}".Trim();
            }

            if (returnParticipants)
            {
                await AddParticipantsAsync(sessionInfo, recording.UUID).ConfigureAwait(false);
            }

            // Q&A is read only for the three webinar types; for other meeting types QAList is not
            // assigned here.
            if (sessionInfo.Type == ZoomMeetingType.Webinar || sessionInfo.Type == ZoomMeetingType.RecurringWebinarWithNoFixedTime || sessionInfo.Type == ZoomMeetingType.RecurringWebinarWithFixedTime)
            {
                var (qaStatus, qa) = await GetContentWithLoggingAsync<WebinarQAndAResponse>($"{ApiPath}/past_webinars/{DoubleEncode(recording.UUID)}/qa", GetEventDefinition).ConfigureAwait(false);
                // Each question detail becomes one message with its answer appended after a space,
                // every message carries the webinar start time, and a failed call yields an empty
                // list.
                sessionInfo.QAList = qaStatus != HttpApiResponseStatus.Success ? new List<ZoomChatMessage>() : (qa.questions ?? new List<Questioner>())
                    .SelectMany(q => (q.question_details ?? new List<QuestionDetails>()).Select(d => new ZoomChatMessage
                    {
                        CreationTime = qa.start_time,
                        UserName = q.name,
                        Message = string.IsNullOrEmpty(d.answer) ? d.question : $"{d.question} {d.answer}"
                    })).ToList();
            }

            // Built last so it sees the host name and participant names filled in above.
            sessionInfo.Description = CreateDescription(sessionInfo);
            return (HttpApiResponseStatus.Success, sessionInfo);
        }

        /// <summary>
        /// Reads the recording again without a download token only to learn its host id; null when
        /// that read fails, and the settings call's own status is dropped.
        /// </summary>
        public async Task<UserSettings> GetHostUserSettingsAsync(string recordingId)
        {
            var (status, recording) = await GetRecordingInformationAsync(recordingId, null).ConfigureAwait(false);
            if (status != HttpApiResponseStatus.Success)
            {
                return null;
            }

            return (await GetContentWithLoggingAsync<UserSettings>($"{ApiPath}/users/{recording.HostId}/settings", GetEventDefinition).ConfigureAwait(false)).response;
        }

        public async Task<string> GetAccountIdAsync()
        {
            // Zoom resolves "me" to the user behind the OAuth token; the account id is null on any
            // failure.
            var (status, me) = await GetUserInfoAsync("me").ConfigureAwait(false);
            return status == HttpApiResponseStatus.Success ? me.account_id : null;
        }

        public async Task<(HttpApiResponseStatus, UserInfo)> GetUserInfoAsync(string userId)
        {
            // The user id is put in the path as given, not double-encoded like the UUIDs below.
            return await GetContentWithLoggingAsync<UserInfo>($"{ApiPath}/users/{userId}", GetEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, UserPermissions)> GetUserPermissionsAsync(string userUUID)
        {
            return await GetContentWithLoggingAsync<UserPermissions>($"{ApiPath}/users/{DoubleEncode(userUUID)}/permissions", GetEventDefinition).ConfigureAwait(false);
        }

        /// <summary>
        /// Lists past meetings from the dashboard (GET /metrics/meetings, which needs the
        /// dashboard_view_all_meetings_export permission) and reads the recordings of those that have some.
        /// </summary>
        public async Task<(HttpApiResponseStatus, List<MetricsMeetingInfo>)> GetAllRecordingsForDatesAsync(DateTime from, DateTime to, bool mergeMultipleRecordings)
        {
            // Only the date part of from and to is sent. If paging fails, the meetings read so far
            // are still processed and the failing status is returned.
            var (status, meetings) = await GetAllPagesAsync<MetricsMeetingInfoResponse, MetricsMeetingInfo>(
                $"{ApiPath}/metrics/meetings?type=past&from={from:yyyy-MM-dd}&to={to:yyyy-MM-dd}", page => page.meetings).ConfigureAwait(false);
            var recordings = new List<MetricsMeetingInfo>();
            // Each meeting with a recording costs one more call; a failed read still yields one
            // entry named by the meeting UUID.
            foreach (var meeting in meetings.Where(m => m.has_recording))
            {
                var (recordingStatus, recording) = await GetRecordingInformationAsync(meeting.uuid, null).ConfigureAwait(false);
                recordings.AddRange(ToRecordingEntries(meeting, recordingStatus == HttpApiResponseStatus.Success ? recording : null, mergeMultipleRecordings));
            }

            // The status reflects the listing only; failures of the per-meeting recording reads do
            // not change it.
            return (status, recordings);
        }

        /// <summary>
        /// Lists the cloud recordings of the whole account (GET /accounts/me/recordings).
        /// </summary>
        public async Task<(HttpApiResponseStatus, List<MetricsMeetingInfo>)> TryGetAllRecordingsByAccountApiAsync(DateTime from, DateTime to, bool mergeMultipleRecordings)
        {
            var (status, recordings) = await GetAllPagesAsync<AccountRecordingsResponse, SessionRecording>(
                $"{ApiPath}/accounts/me/recordings?from={from:yyyy-MM-dd}&to={to:yyyy-MM-dd}", page => page.meetings).ConfigureAwait(false);
            // A non-numeric meeting id becomes 0 here, which makes ToRecordingEntries build
            // compound ids without a meeting id.
            var meetings = recordings.SelectMany(r => ToRecordingEntries(
                new MetricsMeetingInfo { uuid = r.UUID, id = long.TryParse(r.MeetingId, out var id) ? id : 0, topic = r.Topic, email = r.HostEmail, start_time = r.StartTime, has_recording = true },
                r,
                mergeMultipleRecordings)).ToList();
            return (status, meetings);
        }

        /// <summary>
        /// Trashes (or with deleteImmediately deletes) every recording file of the meeting instance.
        /// </summary>
        public async Task<HttpApiResponseStatus> DeleteRecordingAsync(string recordingId, bool deleteImmediately = false)
        {
            // Only the UUID part of the identifier is used, so a compound id with a timestamp
            // still removes every recording of that meeting instance.
            ZoomRecordingIdentifier.TryParse(recordingId, out var identifier);
            var (status, _) = await SendRequestAsync($"{ApiPath}/meetings/{DoubleEncode(identifier?.RecordingUuid)}/recordings?action={DeleteAction(deleteImmediately)}", HttpMethod.Delete).ConfigureAwait(false);
            return status;
        }

        /// <summary>
        /// Trashes (or deletes) the files of one recording only, one by one; the first failure is returned.
        /// </summary>
        public async Task<HttpApiResponseStatus> DeleteRecordingFilesAsync(string recordingUuid, bool deleteImmediately)
        {
            // The read filters files to the identifier's timestamp, so only that recording's files
            // are deleted; a failed read returns its status with nothing deleted.
            var (status, recording) = await GetRecordingInformationAsync(recordingUuid, null).ConfigureAwait(false);
            foreach (var file in status == HttpApiResponseStatus.Success ? recording.RecordingFiles : new List<SessionRecordingFile>())
            {
                (status, _) = await SendRequestAsync($"{ApiPath}/meetings/{DoubleEncode(recording.UUID)}/recordings/{file.Id}?action={DeleteAction(deleteImmediately)}", HttpMethod.Delete).ConfigureAwait(false);
                // Files deleted before a failure stay deleted; when every delete succeeds, Success
                // is returned.
                if (status != HttpApiResponseStatus.Success)
                {
                    break;
                }
            }

            return status;
        }

        /// <summary>
        /// Reads a meeting instance's recording (GET /meetings/{uuid}/recordings), keeping only the files of
        /// the recording the identifier's timestamp names, and adds a download token to the file URLs.
        /// </summary>
        public async Task<(HttpApiResponseStatus, SessionRecording)> GetRecordingInformationAsync(string recordingUuid, string downloadToken)
        {
            if (!ZoomRecordingIdentifier.TryParse(recordingUuid, out var identifier))
            {
                // An id that cannot be parsed never reaches Zoom.
                return (HttpApiResponseStatus.ParametersMismatch, null);
            }

            var (status, recording) = await GetContentWithLoggingAsync<SessionRecording>($"{ApiPath}/meetings/{DoubleEncode(identifier.RecordingUuid)}/recordings", GetEventDefinition).ConfigureAwait(false);
            if (status != HttpApiResponseStatus.Success)
            {
                return (status, null);
            }

            // Files are kept only where their recording start string equals the timestamp exactly:
            // timestamp "T1" over files with T1, T1 and T2 keeps two.
            if (!string.IsNullOrWhiteSpace(identifier.Timestamp))
            {
                recording.RecordingFiles = (recording.RecordingFiles ?? new List<SessionRecordingFile>()).Where(f => f.RecordingStartTime == identifier.Timestamp).ToList();
            }

            // Covers both a filter that matched nothing and a meeting that Zoom returned with no
            // files.
            if (recording.RecordingFiles == null || recording.RecordingFiles.Count == 0)
            {
                return (HttpApiResponseStatus.NoRecordingsFound, null);
            }

            // The URLs are changed in place on the returned file objects.
            await AddAccessTokenToDownloadUrls(recording.RecordingFiles, downloadToken).ConfigureAwait(false);
            return (HttpApiResponseStatus.Success, recording);
        }

        public async Task<(HttpApiResponseStatus, HttpResponseMessage)> GetFileDownloadStreamAsync(string url, string accessToken)
        {
            // The same mapping as the on-premises check, so such URLs are rewritten before
            // download; a null mapper or a null result falls back to the given URL.
            return await downloadClient.GetFileDownloadStreamAsync(onPremDownloadMapper?.MapDownloadUrl(url) ?? url, accessToken).ConfigureAwait(false);
        }

        public string CreateDescription(ZoomSessionInfo zoomSessionInfo)
        {
            // Always US English, with the meeting id as text (0 when it could not be parsed) and
            // times shown in the configured time zone.
            return new DescriptionGenerator(MeetingProviderType.Zoom, timeZoneInfo).GetDescription(
                ContentLanguage.English_USA,
                zoomSessionInfo.MeetingId.ToString(),
                zoomSessionInfo.HostName,
                zoomSessionInfo.SessionStartTime,
                zoomSessionInfo.RecordingStartTime,
                zoomSessionInfo.RecordingDuration,
                participantNames: zoomSessionInfo.ParticipantNames);
        }

        public async Task AddAccessTokenToDownloadUrls(List<SessionRecordingFile> recordingFiles, string downloadToken)
        {
            await downloadClient.AddAccessTokenToDownloadUrls(recordingFiles, downloadToken).ConfigureAwait(false);
        }

        private async Task AddParticipantsAsync(ZoomSessionInfo sessionInfo, string meetingUuid)
        {
            // The paging status is ignored, so a failed page still adds the participants read
            // before it.
            var (_, participants) = await GetAllPagesAsync<ParticipantsPage, Participant>(
                $"{ApiPath}/past_meetings/{DoubleEncode(meetingUuid)}/participants", page => page.participants).ConfigureAwait(false);
            foreach (var participant in participants.Where(p => !string.IsNullOrWhiteSpace(p.name)))
            {
                // Participants are keyed by display name with the dictionary's default
                // case-sensitive comparison; the first of several with one name wins, and only
                // then is the name listed.
                if (!sessionInfo.UserNameToEmailDictionary.ContainsKey(participant.name))
                {
                    sessionInfo.ParticipantNames.Add(participant.name);
                    sessionInfo.UserNameToEmailDictionary.Add(participant.name, new ZoomParticipantInfo
                    {
                        ZoomUserEmail = participant.user_email,
                        ZoomUserUUID = participant.id,
                        ZoomAccountLocated = !string.IsNullOrWhiteSpace(participant.id)
                    });
                }
            }
        }

        /// <summary>
        /// Reads every page of a Zoom list; on a failed page, the status and the items read so far are returned.
        /// </summary>
        private async Task<(HttpApiResponseStatus, List<T>)> GetAllPagesAsync<TPage, T>(string requestPath, Func<TPage, IEnumerable<T>> itemsOf) where TPage : PagedResponse
        {
            var items = new List<T>();
            string nextPageToken = null;
            do
            {
                // page_size joins with "?" or "&" depending on whether the path already has a
                // query; the next-page token is escaped and added from the second request on.
                var pagePath = requestPath + (requestPath.Contains("?") ? "&" : "?") + $"page_size={PageSize}"
                    + (string.IsNullOrEmpty(nextPageToken) ? string.Empty : $"&next_page_token={Uri.EscapeDataString(nextPageToken)}");
                var (status, page) = await GetContentWithLoggingAsync<TPage>(pagePath, GetEventDefinition).ConfigureAwait(false);
                if (status != HttpApiResponseStatus.Success)
                {
                    return (status, items);
                }

                // A page whose item list is null adds nothing instead of failing.
                items.AddRange(itemsOf(page) ?? Enumerable.Empty<T>());
                nextPageToken = page.next_page_token;
            }
            while (!string.IsNullOrEmpty(nextPageToken));

            // Paging ends once a page returns no next-page token.
            return (HttpApiResponseStatus.Success, items);
        }

        /// <summary>
        /// One entry per recording of the meeting (files sharing a recording start), named by the compound id;
        /// merged, or when the recording could not be read, one entry named by the meeting UUID.
        /// </summary>
        private static IEnumerable<MetricsMeetingInfo> ToRecordingEntries(MetricsMeetingInfo meeting, SessionRecording recording, bool mergeMultipleRecordings)
        {
            // Distinct non-blank recording start strings of the files, sorted; files without a
            // start are ignored.
            var timestamps = (recording?.RecordingFiles ?? new List<SessionRecordingFile>())
                .Select(f => f.RecordingStartTime).Where(t => !string.IsNullOrWhiteSpace(t)).Distinct().OrderBy(t => t).ToList();
            // The merged case sets RecordingId on the passed meeting itself and returns it, rather
            // than a copy.
            if (mergeMultipleRecordings || timestamps.Count == 0)
            {
                meeting.RecordingId = meeting.uuid;
                return new[] { meeting };
            }

            // Two recording starts give two entries with the same meeting data; the meeting id
            // goes into the compound id only when it is positive.
            return timestamps.Select(timestamp => new MetricsMeetingInfo
            {
                uuid = meeting.uuid,
                id = meeting.id,
                topic = meeting.topic,
                host = meeting.host,
                email = meeting.email,
                start_time = meeting.start_time,
                end_time = meeting.end_time,
                has_recording = true,
                RecordingId = ZoomRecordingIdentifier.GetCompoundRecordingUuid(meeting.uuid, timestamp, meeting.id > 0 ? meeting.id : (long?)null)
            });
        }

        /// <summary>
        /// Video and audio files become streams (all marked primary until selected), chat, transcript
        /// (including closed captions, named *.cc) and timeline files take their own types.
        /// </summary>
        private static RecordingFile ToRecordingFile(SessionRecordingFile file)
        {
            // The upper-cased type drives the classification and the lower-cased one the file
            // name: id "f1" with type "mp4" gives "f1.mp4", while a null type gives "f1." and
            // Unknown.
            var fileType = (file.FileType ?? string.Empty).ToUpperInvariant();
            // TryGetValue leaves the enum's default value when the recording type is null or not
            // in the table.
            RecordingTypes.TryGetValue(file.RecordingType ?? string.Empty, out var recordingType);
            return new RecordingFile
            {
                DownloadUrl = file.DownloadUrl,
                FileName = $"{file.Id}.{fileType.ToLowerInvariant()}",
                FileSize = file.FileSize,
                StartTime = ParseUtc(file.RecordingStartTime),
                EndTime = ParseUtc(file.RecordingEndTime),
                RecordingType = recordingType,
                Type = fileType == "MP4" || fileType == "M4A" ? ZoomFileType.PrimaryStream
                    : fileType == "CHAT" ? ZoomFileType.ChatContents
                    : fileType == "TRANSCRIPT" || fileType == "CC" ? ZoomFileType.Transcript
                    : fileType == "TIMELINE" ? ZoomFileType.Timeline
                    : ZoomFileType.Unknown
            };
        }

        /// <summary>
        /// Basic imports one stream; standard one camera stream and the shared screen as secondary; premium
        /// every camera stream and every shared screen. Each picked type brings all its files.
        /// </summary>
        private static List<RecordingFile> SelectStreams(List<RecordingFile> streams, ZoomImportStreamExperienceLevel level)
        {
            bool Present(ZoomRecordingType type) => streams.Any(s => s.RecordingType == type);
            // Camera types present in the recording, in preference order, without audio only.
            var cameraTypes = PrimaryStreamPreference.Where(t => t != ZoomRecordingType.AudioOnly && Present(t)).ToList();
            // Premium takes every camera type present; otherwise, or without any camera type, the
            // first present type of the primary list, which may be audio only.
            var primaryTypes = level == ZoomImportStreamExperienceLevel.Premium && cameraTypes.Any()
                ? cameraTypes
                : PrimaryStreamPreference.Where(Present).Take(1).ToList();
            // Basic, or a recording with no primary type, falls back to the single-stream list;
            // with only a shared_screen file, Standard also ends here and returns it as the one
            // primary stream.
            if (level == ZoomImportStreamExperienceLevel.Basic || !primaryTypes.Any())
            {
                primaryTypes = SingleStreamPreference.Where(Present).Take(1).ToList();
                return streams.Where(s => primaryTypes.Contains(s.RecordingType.Value)).ToList();
            }

            // With active speaker, gallery and shared screen present, Standard gives active
            // speaker plus the screen, and Premium active speaker, gallery and the screen; the
            // combined screen-with-speaker types are picked only in the single-stream path above.
            var selected = streams.Where(s => primaryTypes.Contains(s.RecordingType.Value)).ToList();
            foreach (var screen in streams.Where(s => s.RecordingType == ZoomRecordingType.SharedScreen))
            {
                // This re-marks the file object itself, which is also the one kept in the caller's
                // list.
                screen.Type = ZoomFileType.SecondaryStream;
                selected.Add(screen);
            }

            return selected;
        }

        private static DateTime ParseUtc(string time)
        {
            // Times without an offset are taken as UTC and others converted to it; a failed parse
            // leaves DateTime.MinValue, still marked UTC.
            DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var parsed);
            return DateTime.SpecifyKind(parsed, DateTimeKind.Utc);
        }

        /// <summary>
        /// "ab/c==" becomes "ab%2Fc%3D%3D" after one pass and "ab%252Fc%253D%253D" after the
        /// second.
        /// </summary>
        private static string DoubleEncode(string uuid) => WebUtility.UrlEncode(WebUtility.UrlEncode(uuid));

        /// <summary>
        /// The action query value: "delete" removes files at once, "trash" moves them to trash.
        /// </summary>
        private static string DeleteAction(bool deleteImmediately) => deleteImmediately ? "delete" : "trash";

        /// <summary>
        /// The metric name comes from the request path and method under the "ZoomAPI" prefix;
        /// nothing is sent without a telemetry client, and errors are only logged.
        /// </summary>
        protected override void FireResponseTimeTelemetry(string requestPath, HttpMethod httpMethod, long responseTime)
        {
            try
            {
                telemetryClient?.LogMetric(new Metric(
                    ZoomTelemetryHelper.GetMetricNameFromApiRequestPath(requestPath, httpMethod, "ZoomAPI"),
                    responseTime,
                    useRollingCounter: true,
                    useMovingAverage: false,
                    includePodName: false,
                    dimensions: ZoomTelemetryHelper.GetZoomTelemetryDimensions()));
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_ZoomSessionApiManager_FireResponseTimeTelemetry_Exception, ex);
            }
        }

        /// <summary>
        /// Zoom answers 400 to a recording that is still being processed; the caller sees BadRequest.
        /// </summary>
        protected override HttpApiResponseStatus HandleBadRequestResponse(string requestPath, string content)
        {
            // Path and response body are logged; the status is passed on unchanged for the caller
            // to handle.
            ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_ZoomSessionApiManager_BadRequest, requestPath, content);
            return HttpApiResponseStatus.BadRequest;
        }

        protected override HttpApiResponseStatus HandleForbiddenResponse(string requestPath, string content)
        {
            // Logs path and body the same way and reports Forbidden.
            ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_ZoomSessionApiManager_Forbidden, requestPath, content);
            return HttpApiResponseStatus.Forbidden;
        }
    }
}
