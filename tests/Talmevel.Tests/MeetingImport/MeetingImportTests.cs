using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using StandInServers;
using Talmevel.MeetingImport.Lib.Clients;
using Talmevel.MeetingImport.Lib.Clients.Microsoft;
using Talmevel.MeetingImport.Lib.Clients.WebexIntegration;
using Talmevel.MeetingImport.Lib.Clients.Zoom;
using Talmevel.MeetingImport.Lib.Configuration;
using Talmevel.MeetingImport.Lib.Manager;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Providers;
using Talmevel.MeetingImport.Lib.Utils;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Xunit;

namespace Talmevel.Tests.MeetingImport
{
    public class MeetingImportTests
    {
        /// <summary>
        /// A fixed UTC reference time; the stream-cutting and description tests give their times as
        /// minutes after it.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 3, 4, 10, 0, 0, DateTimeKind.Utc);

        /// <summary>The meeting services stand-in, on the port the clients' settings (web.json) name.</summary>
        private static MeetingServicesServer StartServices() =>
            new MeetingServicesServer(new Uri(MeetingImportSettings.Default.ZoomApiUrl).Port).Start<MeetingServicesServer>();

        /// <summary>The token cache the import's caller hands in: here, one process holding the only copy.</summary>
        private class TokenCache : IOAuthTokenCacheProvider
        {
            /// <summary>
            /// Holds whatever a client stores through SetOAuthTokenInfo, and tests set it directly
            /// to seed or expire a token.
            /// </summary>
            public OAuthTokenInfo Info { get; set; }
            /// <summary>
            /// Counts ReportAccessTokenFailure calls; tests expect zero on the normal path and one
            /// after a refresh with nothing cached.
            /// </summary>
            public int Failures { get; private set; }
            public string LoggingIdentifier => "test";
            public OAuthTokenInfo GetOAuthTokenInfo() => Info;
            public bool SetOAuthTokenInfo(OAuthTokenInfo oAuthTokenInfo) { Info = oAuthTokenInfo; return true; }
            /// <summary>
            /// Both values come back true and release does nothing, so a refresh never waits on
            /// another holder.
            /// </summary>
            public (bool, bool) TryGetRefreshLock() => (true, true);
            public void ReleaseRefreshLock() { }
            public (string, string) GetClientSecureInfo() => ("client-id", "client-secret");
            /// <summary>
            /// Delay chunks of 1 ms and a retry limit of 1 keep failing paths fast.
            /// </summary>
            public int GetRequestDelayChunkSizeInMs() => 1;
            public int GetMaxNumberOfTokenRetries() => 1;
            public void ReportAccessTokenFailure() => Failures++;
        }

        [Fact]
        public async Task OAuthClients_GetAndRefreshTokens()
        {
            using (var services = StartServices())
            using (var product = new ProductServer().Start<ProductServer>())
            {
                var cache = new TokenCache();
                // The last argument is the tenant, which appears in the token endpoint path
                // counted below.
                var microsoft = new MicrosoftOAuthClient(new TokenClientFactory(), cache, null, "contoso.example");
                // Exchanges an authorization code for the first token and places it in the cache
                // by hand.
                cache.Info = await microsoft.RequestInitialAccessTokenAsync("auth-code", "https://app.example/callback");
                // While the token is still valid, GetAccessTokenAsync hands back the cached one.
                var first = await microsoft.GetAccessTokenAsync();
                Assert.Equal(cache.Info.OAuthToken, first);

                // Microsoft's client refreshes on every forced attempt, and an expired token is refreshed when read.
                var forced = await microsoft.AttemptRefreshTokenAsync();
                // Backdating expiry by a minute makes the next read refresh.
                cache.Info.Expiration = DateTime.UtcNow.AddMinutes(-1);
                var renewed = await microsoft.GetAccessTokenAsync();
                // Three distinct tokens: the initial one, the forced refresh, and the refresh
                // triggered by expiry.
                Assert.Equal(3, new[] { first, forced, renewed }.Distinct().Count());
                Assert.Equal(renewed, cache.Info.OAuthToken);
                // Exactly two refresh_token grants reached the tenant's token endpoint, one per
                // refresh; the initial code exchange is not among them.
                Assert.Equal(2, services.Received.Count(r => r.Path == "/contoso.example/oauth2/v2.0/token" && r.BodyText.Contains("grant_type=refresh_token")));
                Assert.Equal(0, cache.Failures);

                var publicId = Guid.NewGuid();
                // The key checked below lists the second number first, then 7, 42 and the public
                // id.
                var external = new ExternalOAuthClient(new HttpClientFactory(), product.BaseUrl + "api/ConnectionToken", 7, 1, 42, publicId, null);
                var token = await external.GetAccessTokenAsync();
                var refreshed = await external.AttemptRefreshTokenAsync();
                Assert.StartsWith("1-", token);
                Assert.NotEqual(token, refreshed);
                Assert.Equal(refreshed, product.ConnectionTokens[$"1/7/42/{publicId}"]);
            }
        }

        [Fact]
        public async Task OAuthClient_ForcedRefreshOfAnEmptyCache_ReportsTheFailureWithoutThrowing()
        {
            var cache = new TokenCache();
            var microsoft = new MicrosoftOAuthClient(new TokenClientFactory(), cache, null, "contoso.example");
            // With no token cached, a forced refresh returns null instead of throwing and reports
            // one failure to the cache; no server is needed.
            Assert.Null(await microsoft.AttemptRefreshTokenAsync());
            Assert.Equal(1, cache.Failures);
        }

        [Fact]
        public async Task Zoom_ListsRecordings_ReadsOneAndDownloadsItsFile()
        {
            using (var zoom = StartServices())
            {
                // One host user; the meeting below names this host by id and email.
                zoom.ZoomUsers.Add(JObject.FromObject(new { id = "host1", email = "ada@example.edu", first_name = "Ada", last_name = "Lovelace", account_id = "acct1" }));
                // Three files share the first recording window (speaker, screen, gallery) and one
                // starts later, which is why two recordings are listed; the participant with empty
                // id and email still appears by name.
                zoom.ZoomMeetings.Add(JObject.Parse(@"{ uuid: 'mtg+A==', id: 81234, topic: 'Lecture 1', type: 2, host_id: 'host1', host_email: 'ada@example.edu',
                    start_time: '2024-03-04T10:00:00Z', recording_files: [
                    { id: 'f1', recording_start: '2024-03-04T10:01:00Z', recording_end: '2024-03-04T10:31:00Z', file_type: 'MP4', recording_type: 'speaker_view' },
                    { id: 'f2', recording_start: '2024-03-04T10:01:00Z', recording_end: '2024-03-04T10:31:00Z', file_type: 'MP4', recording_type: 'shared_screen' },
                    { id: 'f3', recording_start: '2024-03-04T10:01:00Z', recording_end: '2024-03-04T10:31:00Z', file_type: 'MP4', recording_type: 'gallery_view' },
                    { id: 'f4', recording_start: '2024-03-04T11:00:00Z', recording_end: '2024-03-04T11:10:00Z', file_type: 'MP4', recording_type: 'speaker_view' } ],
                    participants: [ { id: 'host1', name: 'Ada Lovelace', user_email: 'ada@example.edu' }, { id: '', name: 'Guest', user_email: '' } ] }"));
                // Only f1 has bytes to download.
                zoom.ZoomFiles["f1"] = Encoding.UTF8.GetBytes("speaker view bytes");

                var cache = new TokenCache();
                // The Zoom token request needs no code or redirect, so both are null.
                cache.Info = await new ZoomOAuthClient(new TokenClientFactory(), cache).RequestInitialAccessTokenAsync(null, null);
                var manager = ZoomSessionApiManagerFactory.CreateZoomSessionApiManager(cache, TimeZoneInfo.Utc, true, false, null);

                // Files are grouped by start time into two recordings within the searched month.
                var (listed, recordings) = await manager.GetAllRecordingsForDatesAsync(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), false);
                Assert.Equal(HttpApiResponseStatus.Success, listed);
                Assert.Equal(2, recordings.Count);
                // The recording id parses back into the meeting uuid and numeric meeting id.
                Assert.True(ZoomRecordingIdentifier.TryParse(recordings[0].RecordingId, out var identifier));
                Assert.Equal(("mtg+A==", (long?)81234), (identifier.RecordingUuid, identifier.MeetingId));

                var (read, session) = await manager.GetZoomSessionInfoByRecordingIdAsync(recordings[0].RecordingId, null, null, ZoomImportStreamExperienceLevel.Standard, true, false);
                Assert.Equal(HttpApiResponseStatus.Success, read);
                Assert.Equal("Ada Lovelace", session.HostName);
                // Speaker view becomes the primary stream and shared screen the secondary, while
                // gallery view is left out; names are the file ids with .mp4.
                Assert.Equal(new[] { "f1.mp4 PrimaryStream", "f2.mp4 SecondaryStream" }, session.RecordingFiles.Select(f => $"{f.FileName} {f.Type}"));
                Assert.Equal(new[] { "Ada Lovelace", "Guest" }, session.ParticipantNames);
                // The duration is the first window's span, 30 minutes from start to end.
                Assert.Equal(TimeSpan.FromMinutes(30), session.RecordingDuration);
                Assert.StartsWith("Zoom Meeting ID: 81234", session.Description);

                var (downloaded, response) = await manager.GetFileDownloadStreamAsync(session.RecordingFiles[0].DownloadUrl, null);
                using (response)
                {
                    Assert.Equal(HttpApiResponseStatus.Success, downloaded);
                    Assert.Equal("speaker view bytes", await response.Content.ReadAsStringAsync());
                }
            }
        }

        [Fact]
        public void ZoomRecordingStream_CutsRunIntoLaterStreamsAndSkipPauses()
        {
            var speaker = Guid.NewGuid();
            var laterSpeaker = Guid.NewGuid();
            var screen = Guid.NewGuid();
            // Speaker view runs from 0 to 30 minutes, a second speaker file from 40 to 60, and the
            // shared screen from 0 to 60, all counted from T0.
            var files = new Dictionary<Guid, RecordingFile>
            {
                [speaker] = new RecordingFile { StartTime = T0, EndTime = T0.AddMinutes(30), RecordingType = ZoomRecordingType.ActiveSpeaker },
                [laterSpeaker] = new RecordingFile { StartTime = T0.AddMinutes(40), EndTime = T0.AddMinutes(60), RecordingType = ZoomRecordingType.ActiveSpeaker },
                [screen] = new RecordingFile { StartTime = T0, EndTime = T0.AddMinutes(60), RecordingType = ZoomRecordingType.SharedScreen },
            };
            var streams = ZoomRecordingStream.ConvertZoomRecordingToStreams(files);
            // The events come out of order and with mixed-case types, and still pair into one
            // pause from 5 to 7 minutes.
            var pauses = ZoomRecordingStream.GetMeetingPauseTimesInRecordings(files.Values.ToList(), new List<ZoomRecordingEvent>
            {
                new ZoomRecordingEvent { EventTime = T0.AddMinutes(7), EventType = "recording.resumed" },
                new ZoomRecordingEvent { EventTime = T0.AddMinutes(5), EventType = "Recording.Paused" },
            });

            // A cut from 10:10 to 10:50 of the speaker view; the shared screen is kept whole.
            var open = ZoomRecordingStream.CreateCutsForStreams(streams, ZoomRecordingType.SharedScreen, ZoomRecordingType.ActiveSpeaker, T0.AddMinutes(10));
            var cuts = ZoomRecordingStream.CompleteCutsOnStreams(streams, open, T0.AddMinutes(50), pauses);

            Assert.Equal((T0.AddMinutes(5), TimeSpan.FromMinutes(2)), (pauses.Single().PauseStartTime, pauses.Single().PauseDuration));
            // Keys come in speaker then later-speaker order; the screen gets no cut.
            Assert.Equal(new[] { speaker, laterSpeaker }, cuts.Keys);
            // The speaker cut starts at 10 minutes less the 2-minute pause before it, so 8 into
            // the file, and runs to the file's end at 30, 20 minutes.
            Assert.Equal((TimeSpan.FromMinutes(8), TimeSpan.FromMinutes(20)), (cuts[speaker].RelativeStartTime, cuts[speaker].Duration));
            // The later speaker file starts inside the cut at 40, so its cut begins at its own
            // start and runs to 50, 10 minutes.
            Assert.Equal((TimeSpan.Zero, TimeSpan.FromMinutes(10)), (cuts[laterSpeaker].RelativeStartTime, cuts[laterSpeaker].Duration));
        }

        [Fact]
        public void ZoomRecordingIdentifier_RoundTripsTheCompoundId()
        {
            Assert.True(ZoomRecordingIdentifier.TryCreate("abc/d==", "2024-03-04T10:01:00Z", 81234, out var created));
            // ToString and TryParse round-trip all three parts.
            Assert.True(ZoomRecordingIdentifier.TryParse(created.ToString(), out var parsed));
            Assert.Equal(("abc/d==", "2024-03-04T10:01:00Z", (long?)81234), (parsed.RecordingUuid, parsed.Timestamp, parsed.MeetingId));
            // Reducing the compound id keeps uuid and timestamp joined by |at| and drops the
            // meeting id.
            Assert.Equal("abc/d==|at|2024-03-04T10:01:00Z", ZoomRecordingIdentifier.GetUuidAndTimestampOnlyCompoundRecordingUuid(created.ToString()));
            // A meeting id of 0 yields an empty compound id.
            Assert.Equal(string.Empty, ZoomRecordingIdentifier.GetCompoundRecordingUuid("abc/d==", "2024-03-04T10:01:00Z", 0));
            // Parsing fails when the last part is not a number.
            Assert.False(ZoomRecordingIdentifier.TryParse("a|at|b|at|not-a-number", out _));
        }

        [Fact]
        public async Task Webex_GetsRecordingInfoThroughTheRestAndXmlClients()
        {
            using (var webex = StartServices())
            using (var product = new ProductServer().Start<ProductServer>())
            {
                // One XML-API recording with duration 1800 and size 2.5; its meeting uuid and
                // session key link it to the REST meeting and attendee list seeded next.
                webex.WebexRecordings.Add(new Dictionary<string, string>
                {
                    ["recordingID"] = "5501", ["hostWebExID"] = "grace@example.edu", ["name"] = "Lecture 2", ["hostFileURL"] = webex.BaseUrl + "files/5501.mp4",
                    ["createTime"] = "03/05/2024 10:00:00", ["timeZoneID"] = "20", ["duration"] = "1800", ["size"] = "2.5", ["meetingUUID"] = "m-uuid", ["sessionKey"] = "777",
                });
                webex.WebexMeetings["m-uuid"] = JObject.FromObject(new { id = "m-uuid", title = "Lecture 2", start = "2024-03-05T09:55:00Z", hostDisplayName = "Grace Hopper" });
                webex.WebexAttendees["777"] = new List<(string, string)> { ("Alan Turing", "alan@example.edu") };

                // The numbers 7, 2 and 43 give a different token key than the OAuth test uses.
                var oauth = new ExternalOAuthClient(new HttpClientFactory(), product.BaseUrl + "api/ConnectionToken", 7, 2, 43, Guid.NewGuid(), null);
                var manager = new WebexRecordingManager(
                    new WebexXmlApiClient(new HttpClientFactory(), oauth, "site1", "grace@example.edu"), new WebexRestApiClient(new HttpClientFactory(), oauth), TimeZoneInfo.Utc);

                // The time passed lies 20 minutes after the recording's create time, within the
                // searched hour.
                var result = await manager.GetWebexRecordingInfoAsync("5501", new DateTime(2024, 3, 5, 10, 20, 0, DateTimeKind.Utc));
                Assert.True(result.Success);
                var info = result.WebexRecordingInfo;
                // Start time and host come from the REST meeting rather than the recording's
                // create time, and the meeting is not a personal room.
                Assert.Equal(("Grace Hopper", new DateTime(2024, 3, 5, 9, 55, 0), false), (info.HostName, info.MeetingStartTime.Value, info.IsPersonalMeetingRoom.Value));
                // Size 2.5 is read as megabytes, 2.5 × 1024 × 1024 = 2621440 bytes, and 1800
                // seconds is 30 minutes.
                Assert.Equal((TimeSpan.FromMinutes(30), 2621440L), (info.RecordingDuration.Value, info.RecordingFile.FileSize));
                Assert.Equal(new[] { "Alan Turing" }, info.MeetingParticipants.Select(p => p.Name));
                // Attendees also appear in the description on an Invitees line.
                Assert.Contains("• Invitees: Alan Turing", info.Description);

                // Outside the searched hour the site finds nothing, and the manager reports failure.
                Assert.False((await manager.GetWebexRecordingInfoAsync("5501", new DateTime(2024, 3, 6, 10, 0, 0, DateTimeKind.Utc))).Success);
            }
        }

        [Fact]
        public void WebexRecording_ReadsDurationAndSize_WhateverTheCurrentCulture()
        {
            var document = new System.Xml.XmlDocument();
            document.LoadXml("<ep:recording xmlns:ep=\"http://www.webex.com/schemas/2002/06/service/ep\"><ep:duration>1800</ep:duration><ep:size>2.5</ep:size></ep:recording>");
            var names = new System.Xml.XmlNamespaceManager(document.NameTable);
            names.AddNamespace("ep", "http://www.webex.com/schemas/2002/06/service/ep");
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German culture uses a comma as decimal separator, so parsing bound to the current
            // culture would misread 2.5; the test requires the numbers to parse the same under any
            // culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var recording = Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml.WebexRecording.BuildFromXmlNode(document.DocumentElement, names);
                // The same 30 minutes and 2621440 bytes as in the Webex test.
                Assert.Equal((TimeSpan.FromMinutes(30), 2621440), (recording.Duration.Value, recording.Size.Value));
            }
            finally
            {
                // Restores the thread's culture even if the assertion fails, so later tests on the
                // thread are unaffected.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public async Task Graph_ReadsProfileRecordingsAndAnItem_RefreshingARevokedToken()
        {
            using (var graph = StartServices())
            {
                graph.GraphProfile = JObject.FromObject(new { id = "u1", displayName = "Ada Lovelace", mail = "ada@example.edu" });
                // i1 is a video file under Recordings, while i2 has no file facet and sits under
                // Documents.
                graph.GraphDriveItems.Add(JObject.Parse("{ id: 'i1', name: 'Lecture.mp4', size: 10, parentReference: { driveId: 'd1', path: '/drive/root:/Recordings' }, file: { mimeType: 'video/mp4' } }"));
                graph.GraphDriveItems.Add(JObject.Parse("{ id: 'i2', name: 'Notes.docx', parentReference: { driveId: 'd1', path: '/drive/root:/Documents' } }"));
                var cache = new TokenCache();
                var oauth = new MicrosoftOAuthClient(new TokenClientFactory(), cache, null, "tenant1");
                cache.Info = await oauth.RequestInitialAccessTokenAsync("auth-code", "https://app.example/callback");
                var client = new MicrosoftGraphApiClient(new HttpClientFactory(), oauth);

                var (profileStatus, profile) = await client.GetMyProfileAsync();
                Assert.Equal((HttpApiResponseStatus.Success, "Ada Lovelace"), (profileStatus, profile.displayName));

                // Revoking the current token makes the next call fail once, and the client
                // refreshes and retries, which is why the recordings path is hit twice.
                graph.RevokedTokens.Add(cache.Info.OAuthToken);
                var (_, recordings) = await client.GetDriveRecordingFilesAsync("d1");
                // Only the video file comes back from the recordings folder.
                Assert.Equal(new[] { "Lecture.mp4 video/mp4" }, recordings.value.Select(i => $"{i.name} {i.file.mimeType}"));
                Assert.Equal(2, graph.Received.Count(r => r.Path == "/v1.0/drives/d1/special/recordings/children"));

                // An item can still be fetched by id even though it is not a recording.
                var (_, item) = await client.GetDriveItemAsync("d1", "i2");
                Assert.Equal("Notes.docx", item.name);
                // An unknown id maps to a NotFound status rather than an exception.
                Assert.Equal(HttpApiResponseStatus.NotFound, (await client.GetDriveItemAsync("d1", "missing")).Item1);
            }
        }

        [Fact]
        public void DescriptionGenerator_DescribesTheSessionInTheViewersTimeZone()
        {
            // A fixed UTC−5 zone with no daylight rules, so the expected local times never shift.
            var fiveHoursBehind = TimeZoneInfo.CreateCustomTimeZone("test-5", TimeSpan.FromHours(-5), "test-5", "test-5");
            var text = new DescriptionGenerator(MeetingProviderType.Zoom, fiveHoursBehind).GetDescription(
                ContentLanguage.English_USA, "81234", "Ada Lovelace", T0, T0.AddMinutes(1), TimeSpan.FromMinutes(90), participantNames: new[] { "Ada Lovelace", "Guest" });

            // T0 shows as 5:00 AM and the recording start one minute later as 5:01 AM; 90 minutes
            // prints as 1 hr 30 mins with a trailing space, and every line, the last included,
            // ends with a newline.
            Assert.Equal(string.Join(Environment.NewLine,
                "Zoom Meeting ID: 81234",
                "• Host: Ada Lovelace",
                "• Meeting Start: 03/04/2024 @ 5:00 AM",
                "• Recording Start: 03/04/2024 @ 5:01 AM",
                "• Duration: 1 hr 30 mins ",
                "• Participants: Ada Lovelace, Guest",
                string.Empty), text);
            // With no host, times or duration, only the provider heading line is written.
            Assert.Equal("Teams Meeting" + Environment.NewLine, new DescriptionGenerator(MeetingProviderType.Teams, fiveHoursBehind).GetDescription(ContentLanguage.English_USA, "1", null, null, null, null));
        }
    }
}
