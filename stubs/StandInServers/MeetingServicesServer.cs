// Stand-in for the meeting services the meeting import (030) calls, which can't be had here: the Zoom API (OAuth
// token endpoint, users, dashboard and recording lists, recording files and their downloads), the Webex REST API
// (meetings) and XML service (session tickets, recordings, attendees, session info), and Microsoft's token endpoint
// and Graph API (profile, drive items). A test fills the Zoom*, Webex* and Graph* collections; everything else is
// worked out from the requests: tokens are issued here, a revoked or missing token gets 401, lists are filtered
// and paged as asked, download URLs point back at this server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public class MeetingServicesServer : HttpStandIn
    {
        private const string WebexTimeFormat = "MM/dd/yyyy HH:mm:ss";
        private static readonly XNamespace Serv = "http://www.webex.com/schemas/2002/06/service";
        private static readonly XNamespace Com = "http://www.webex.com/schemas/2002/06/common";
        private static readonly XNamespace Ep = "http://www.webex.com/schemas/2002/06/service/ep";
        private static readonly XNamespace Att = "http://www.webex.com/schemas/2002/06/service/attendee";
        private static readonly XNamespace Use = "http://www.webex.com/schemas/2002/06/service/user";

        private readonly HashSet<string> refreshTokens = new HashSet<string>();
        private readonly HashSet<string> sessionTickets = new HashSet<string>();

        public MeetingServicesServer(int port = 0) : base(port)
        {
        }

        /// <summary>Access tokens a test has revoked: requests carrying one get 401.</summary>
        public HashSet<string> RevokedTokens { get; } = new HashSet<string>();

        /// <summary>Zoom users (id, email, first_name, last_name, account_id, optional settings and permissions); the first is "me".</summary>
        public List<JObject> ZoomUsers { get; } = new List<JObject>();

        /// <summary>Zoom meeting instances in the shape of GET /meetings/{uuid}/recordings, plus an optional participants array.</summary>
        public List<JObject> ZoomMeetings { get; } = new List<JObject>();

        /// <summary>Content of the Zoom recording files, by file id.</summary>
        public Dictionary<string, byte[]> ZoomFiles { get; } = new Dictionary<string, byte[]>();

        /// <summary>Webex meetings as GET /v1/meetings/{id} returns them, by id.</summary>
        public Dictionary<string, JObject> WebexMeetings { get; } = new Dictionary<string, JObject>();

        /// <summary>Webex XML recordings, each element named as the ep: element it becomes (createTime in MM/dd/yyyy HH:mm:ss).</summary>
        public List<Dictionary<string, string>> WebexRecordings { get; } = new List<Dictionary<string, string>>();

        /// <summary>Webex attendees (name, email) by session key.</summary>
        public Dictionary<string, List<(string name, string email)>> WebexAttendees { get; } = new Dictionary<string, List<(string, string)>>();

        /// <summary>Session keys of sessions held in a personal meeting room.</summary>
        public HashSet<string> WebexPersonalRoomSessions { get; } = new HashSet<string>();

        public JObject GraphProfile { get; set; }

        /// <summary>Graph drive items; each names its drive in parentReference.driveId, recordings also have parentReference.path ending in /Recordings.</summary>
        public List<JObject> GraphDriveItems { get; } = new List<JObject>();

        // ---- OAuth (Zoom and Microsoft token endpoints) ----

        [Route("POST", @"/oauth/token")]
        [Route("POST", @"/(?<tenant>[^/]+)/oauth2/v2\.0/token")]
        private StandInResponse Token(StandInRequest request)
        {
            var form = request.BodyText.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => Uri.UnescapeDataString(p[1].Replace('+', ' ')));
            string Form(string name) => form.TryGetValue(name, out var value) ? value : null;
            var basic = request.Header("Authorization");
            var clientId = basic != null && basic.StartsWith("Basic ")
                ? Encoding.UTF8.GetString(Convert.FromBase64String(basic.Substring(6))).Split(':')[0]
                : Form("client_id");
            // Only a client id is needed here: the client secret, whether from Basic auth or a
            // client_secret form field, is never checked, whereas the Zoom and Microsoft token
            // endpoints reject a wrong secret.
            if (string.IsNullOrEmpty(clientId))
            {
                return StandInResponse.Json(new { error = "invalid_client" }, 401);
            }

            // Zoom's server-to-server grant, account_credentials, falls through to
            // unsupported_grant_type below, although Zoom's own endpoint issues a token for it;
            // client_credentials gets a token with no refresh token.
            var grantType = Form("grant_type");
            var withRefreshToken = true;
            if (grantType == "client_credentials")
            {
                withRefreshToken = false;
            }
            else if (grantType == "authorization_code" && (string.IsNullOrEmpty(Form("code")) || string.IsNullOrEmpty(Form("redirect_uri"))))
            {
                return StandInResponse.Json(new { error = "invalid_request" }, 400);
            }
            else if (grantType == "refresh_token")
            {
                lock (refreshTokens)
                {
                    if (!refreshTokens.Remove(Form("refresh_token") ?? string.Empty))
                    {
                        return StandInResponse.Json(new { error = "invalid_grant" }, 400);
                    }
                }
            }
            else if (grantType != "authorization_code")
            {
                return StandInResponse.Json(new { error = "unsupported_grant_type" }, 400);
            }

            var refreshToken = withRefreshToken ? "refresh-" + Guid.NewGuid().ToString("N") : null;
            if (refreshToken != null)
            {
                lock (refreshTokens)
                {
                    refreshTokens.Add(refreshToken);
                }
            }
            return StandInResponse.Json(new Dictionary<string, object>
            {
                ["access_token"] = $"{clientId}-{Guid.NewGuid():N}",
                ["token_type"] = "Bearer",
                ["expires_in"] = 3600,
                ["scope"] = Form("scope") ?? string.Empty,
                ["refresh_token"] = refreshToken,
            });
        }

        private bool Authorized(StandInRequest request, string token = null)
        {
            token = token ?? request.Header("Authorization")?.Replace("Bearer ", string.Empty);
            lock (RevokedTokens)
            {
                // Any non-blank token passes unless a test revoked it, even one this server never
                // issued, and expires_in is never enforced; the real services accept only tokens
                // they issued that have not expired.
                return !string.IsNullOrWhiteSpace(token) && !RevokedTokens.Contains(token);
            }
        }

        /// <summary>
        /// Zoom's error body; the Webex REST and Graph routes answer with it too, as with NotFound,
        /// though Webex and Graph give errors in shapes of their own.
        /// </summary>
        private static StandInResponse Unauthorized() => StandInResponse.Json(new { code = 124, message = "Invalid access token." }, 401);

        private static StandInResponse NotFound(string what) => StandInResponse.Json(new { code = 3301, message = what + " does not exist." }, 404);

        // ---- Zoom API ----

        [Route("GET", @"/v2/users/(?<user>[^/]+)(?<part>/settings|/permissions)?")]
        private StandInResponse ZoomUser(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            var id = request.RouteValues["user"];
            var user = id == "me" ? ZoomUsers.FirstOrDefault() : ZoomUsers.FirstOrDefault(u => (string)u["id"] == id || (string)u["email"] == id);
            if (user == null)
            {
                return NotFound("User");
            }
            switch (request.RouteValues["part"])
            {
                case "/settings":
                    return StandInResponse.Json(user["settings"] ?? new JObject());
                case "/permissions":
                    return StandInResponse.Json(new JObject { ["permissions"] = user["permissions"] ?? new JArray() });
                default:
                    return StandInResponse.Json(new JObject(user.Properties().Where(p => p.Name != "settings" && p.Name != "permissions")));
            }
        }

        /// <summary>Past meetings that started between the from and to dates (inclusive).</summary>
        [Route("GET", @"/v2/metrics/meetings")]
        private StandInResponse ZoomDashboardMeetings(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            var meetings = MeetingsBetween(request).Select(m => new JObject
            {
                ["uuid"] = m["uuid"],
                ["id"] = m["id"],
                ["topic"] = m["topic"],
                ["host"] = HostName(m),
                ["email"] = m["host_email"],
                ["start_time"] = m["start_time"],
                ["has_recording"] = (m["recording_files"] as JArray)?.Count > 0,
            });
            return Page(request, "meetings", meetings);
        }

        [Route("GET", @"/v2/accounts/me/recordings")]
        private StandInResponse ZoomAccountRecordings(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            return Page(request, "meetings", MeetingsBetween(request).Where(m => (m["recording_files"] as JArray)?.Count > 0).Select(m => WithDownloadUrls(request, m)));
        }

        [Route("GET", @"/v2/meetings/(?<uuid>[^/]+)/recordings")]
        private StandInResponse ZoomMeetingRecordings(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            var meeting = Meeting(request);
            return meeting == null || !((meeting["recording_files"] as JArray)?.Count > 0)
                ? NotFound("Recording")
                : StandInResponse.Json(WithDownloadUrls(request, meeting));
        }

        /// <summary>Trashing and deleting both remove the files here.</summary>
        [Route("DELETE", @"/v2/meetings/(?<uuid>[^/]+)/recordings(/(?<file>[^/]+))?")]
        private StandInResponse ZoomDeleteRecordings(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            var files = Meeting(request)?["recording_files"] as JArray;
            var doomed = files?.Where(f => request.RouteValues["file"] == string.Empty || (string)f["id"] == request.RouteValues["file"]).ToList();
            if (doomed == null || doomed.Count == 0)
            {
                return NotFound("Recording");
            }
            doomed.ForEach(f => f.Remove());
            return StandInResponse.WithStatus(204);
        }

        [Route("GET", @"/v2/past_meetings/(?<uuid>[^/]+)/participants")]
        private StandInResponse ZoomParticipants(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            var meeting = Meeting(request);
            return meeting == null ? NotFound("Meeting") : Page(request, "participants", (meeting["participants"] as JArray ?? new JArray()).Cast<JObject>());
        }

        [Route("GET", @"/rec/download/(?<file>[^/]+)")]
        private StandInResponse ZoomDownload(StandInRequest request)
        {
            // Only the access_token query value is read, so a token sent only as an Authorization
            // Bearer header gets 401 here, while Zoom's recording downloads also accept the
            // header.
            if (!Authorized(request, request.QueryValue("access_token")))
            {
                return Unauthorized();
            }
            return ZoomFiles.TryGetValue(request.RouteValues["file"], out var content) ? StandInResponse.Bytes(content, "video/mp4") : NotFound("File");
        }

        private JObject Meeting(StandInRequest request)
        {
            // Zoom UUIDs come double-encoded; the route has undone one encoding.
            var uuid = Uri.UnescapeDataString(request.RouteValues["uuid"]);
            return ZoomMeetings.FirstOrDefault(m => (string)m["uuid"] == uuid);
        }

        private IEnumerable<JObject> MeetingsBetween(StandInRequest request)
        {
            // A missing from or to widens the range to all dates, whereas Zoom's dashboard
            // meetings endpoint requires both.
            var from = DateTime.Parse(request.QueryValue("from") ?? "0001-01-01", CultureInfo.InvariantCulture);
            var to = DateTime.Parse(request.QueryValue("to") ?? "9999-12-31", CultureInfo.InvariantCulture).AddDays(1);
            return ZoomMeetings.Where(m => (DateTime)m["start_time"] >= from && (DateTime)m["start_time"] < to);
        }

        private string HostName(JObject meeting)
        {
            var host = ZoomUsers.FirstOrDefault(u => (string)u["id"] == (string)meeting["host_id"]);
            return host == null ? null : $"{host["first_name"]} {host["last_name"]}";
        }

        private JObject WithDownloadUrls(StandInRequest request, JObject meeting)
        {
            var copy = (JObject)meeting.DeepClone();
            copy.Remove("participants");
            foreach (var file in copy["recording_files"] as JArray ?? new JArray())
            {
                file["download_url"] = $"http://{request.Header("Host")}/rec/download/{file["id"]}";
            }
            return copy;
        }

        /// <summary>Zoom paging: page_size items a page; next_page_token is the offset of the next page.</summary>
        private static StandInResponse Page(StandInRequest request, string listName, IEnumerable<JObject> items)
        {
            var all = items.ToList();
            // Any positive page_size is served in full, with no upper limit, whereas Zoom caps the
            // page size.
            var size = int.TryParse(request.QueryValue("page_size"), out var s) && s > 0 ? s : 30;
            var offset = int.TryParse(request.QueryValue("next_page_token"), out var o) ? o : 0;
            return StandInResponse.Json(new JObject
            {
                ["next_page_token"] = offset + size < all.Count ? (offset + size).ToString() : string.Empty,
                [listName] = new JArray(all.Skip(offset).Take(size)),
            });
        }

        // ---- Webex REST API ----

        [Route("GET", @"/v1/meetings/(?<id>[^/]+)")]
        private StandInResponse WebexMeeting(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            return WebexMeetings.TryGetValue(request.RouteValues["id"], out var meeting) ? StandInResponse.Json(meeting) : NotFound("Meeting");
        }

        // ---- Webex XML service ----

        [Route("POST", @"/(?<site>[^/]+)/WBXService/XMLService")]
        private StandInResponse WebexXml(StandInRequest request)
        {
            var message = XDocument.Parse(request.BodyText).Root;
            string Field(XElement parent, string name) => parent?.Descendants().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
            var security = message.Descendants().FirstOrDefault(e => e.Name.LocalName == "securityContext");
            var body = message.Descendants().FirstOrDefault(e => e.Name.LocalName == "bodyContent");
            var type = body?.Attributes().FirstOrDefault(a => a.Name.LocalName == "type")?.Value ?? string.Empty;
            if (Field(security, "siteName") != request.RouteValues["site"])
            {
                return WebexFailure("Site name does not match the service", "010000");
            }

            if (type.EndsWith(".AuthenticateUser"))
            {
                if (!Authorized(request, Field(body, "accessToken")))
                {
                    return WebexFailure("Invalid access token", "030048");
                }
                var ticket = Guid.NewGuid().ToString("N");
                lock (sessionTickets)
                {
                    sessionTickets.Add(ticket);
                }
                return WebexSuccess(new XElement(Use + "sessionTicket", ticket));
            }

            lock (sessionTickets)
            {
                if (!sessionTickets.Contains(Field(security, "sessionTicket") ?? string.Empty))
                {
                    return WebexFailure("Invalid session ticket", "030002");
                }
            }

            var startFrom = int.TryParse(Field(body, "startFrom"), out var s) && s > 0 ? s : 1;
            if (type.EndsWith(".LstRecording"))
            {
                DateTime? Time(string name) => Field(body, name) == null ? (DateTime?)null : DateTime.ParseExact(Field(body, name), WebexTimeFormat, CultureInfo.InvariantCulture);
                DateTime RecordingTime(Dictionary<string, string> r) => DateTime.ParseExact(r["createTime"], WebexTimeFormat, CultureInfo.InvariantCulture);
                var matches = WebexRecordings.Where(r =>
                    (Field(body, "recordingID") == null || r["recordingID"] == Field(body, "recordingID"))
                    && (Time("createTimeStart") == null || RecordingTime(r) >= Time("createTimeStart"))
                    && (Time("createTimeEnd") == null || RecordingTime(r) <= Time("createTimeEnd"))).ToList();
                return WebexList(Ep, matches.Select(r => new XElement(Ep + "recording", r.Select(f => new XElement(Ep + f.Key, f.Value)))).ToList(), startFrom);
            }

            if (type.EndsWith(".LstMeetingAttendee"))
            {
                var attendees = WebexAttendees.TryGetValue(Field(body, "meetingKey") ?? string.Empty, out var list) ? list : new List<(string name, string email)>();
                return WebexList(Att, attendees.Select(a => new XElement(Att + "attendee",
                    new XElement(Att + "person", new XElement(Com + "name", a.name), new XElement(Com + "email", a.email)))).ToList(), startFrom);
            }

            if (type.EndsWith(".GetSessionInfo"))
            {
                // Any session key, even one no test added, gets SUCCESS with isPersonalMeetingRoom
                // false; the Webex service answers a failure for a session it does not know.
                var key = Field(body, "sessionKey");
                return WebexSuccess(new XElement(Ep + "sessionkey", key),
                    new XElement(Ep + "isPersonalMeetingRoom", WebexPersonalRoomSessions.Contains(key ?? string.Empty) ? "true" : "false"));
            }

            return WebexFailure("Unknown request type " + type, "000001");
        }

        private static StandInResponse WebexList(XNamespace ns, List<XElement> items, int startFrom)
        {
            if (items.Count == 0)
            {
                return WebexFailure("Sorry, no record found", "000015");
            }
            // The list control's maximumNum is never read: every record from startFrom onward
            // comes back in one reply, while the Webex XML service returns at most maximumNum
            // records.
            var page = items.Skip(startFrom - 1).ToList();
            return WebexSuccess(new XElement(ns + "matchingRecords",
                new XElement(Serv + "total", items.Count), new XElement(Serv + "returned", page.Count), new XElement(Serv + "startFrom", startFrom)), page);
        }

        private static StandInResponse WebexSuccess(params object[] content) => WebexReply(new XElement(Serv + "result", "SUCCESS"), content);

        private static StandInResponse WebexFailure(string reason, string exceptionId) => WebexReply(new object[]
        {
            new XElement(Serv + "result", "FAILURE"), new XElement(Serv + "reason", reason), new XElement(Serv + "exceptionID", exceptionId)
        });

        private static StandInResponse WebexReply(object result, params object[] content)
        {
            var reply = new XElement(Serv + "message",
                new XAttribute(XNamespace.Xmlns + "serv", Serv), new XAttribute(XNamespace.Xmlns + "com", Com),
                new XAttribute(XNamespace.Xmlns + "ep", Ep), new XAttribute(XNamespace.Xmlns + "att", Att), new XAttribute(XNamespace.Xmlns + "use", Use),
                new XElement(Serv + "header", new XElement(Serv + "response", result)),
                new XElement(Serv + "body", new XElement(Serv + "bodyContent", content)));
            return StandInResponse.Text(reply.ToString(), "text/xml");
        }

        // ---- Microsoft Graph ----

        [Route("GET", @"/v1\.0/me")]
        private StandInResponse GraphMe(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            return GraphProfile == null ? NotFound("User") : StandInResponse.Json(GraphProfile);
        }

        [Route("GET", @"/v1\.0/drives/(?<drive>[^/]+)/special/recordings/children")]
        private StandInResponse GraphRecordings(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            var items = GraphDriveItems.Where(i => (string)i["parentReference"]?["driveId"] == request.RouteValues["drive"]
                && ((string)i["parentReference"]?["path"] ?? string.Empty).EndsWith("/Recordings"));
            // All matching items come in one reply with no @odata.nextLink, where Graph pages long
            // child lists; $top, $select and other query options are ignored.
            return StandInResponse.Json(new JObject { ["value"] = new JArray(items) });
        }

        [Route("GET", @"/v1\.0/drives/(?<drive>[^/]+)/items/(?<item>[^/]+)")]
        private StandInResponse GraphDriveItem(StandInRequest request)
        {
            if (!Authorized(request))
            {
                return Unauthorized();
            }
            var item = GraphDriveItems.FirstOrDefault(i => (string)i["parentReference"]?["driveId"] == request.RouteValues["drive"] && (string)i["id"] == request.RouteValues["item"]);
            return item == null ? NotFound("Item") : StandInResponse.Json(item);
        }
    }
}
