// Stand-in for the captioning vendors whose web APIs the transcription provider clients (038) call, which can't be had
// here: Cielo24, Verbit, AutomaticSync, Ai-Media, Rev and 3Play Media, each under its own path prefix (/cielo24/,
// /verbit/, /automaticsync/, /aimedia/, /rev/, /3play/), which the clients' base-URL settings point at. Sign-ins issue
// tokens that later calls must bring. A job keeps what was submitted (its name, language, the media file or URL);
// once started, each status query moves it one stage on (waiting, working, done), and its captions (SRT, WebVTT or
// DFXP, as asked) are built from what was submitted. A test may read the jobs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public class TranscriptionProvidersServer : HttpStandIn
    {
        public class Job
        {
            public string Provider { get; set; }
            public string Id { get; set; }
            public string Name { get; set; }
            public string ExternalId { get; set; }
            public string Language { get; set; }
            public string Media { get; set; }
            public int LengthSeconds { get; set; }
            public bool Started { get; set; }
            public bool Cancelled { get; set; }
            public int StatusQueries { get; set; }
        }

        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private readonly HashSet<string> tokens = new HashSet<string>();
        private int nextId = 1000;

        public TranscriptionProvidersServer(int port = 0) : base(port)
        {
        }

        /// <summary>The jobs by provider and id.</summary>
        public Dictionary<(string provider, string id), Job> Jobs { get; } = new Dictionary<(string, string), Job>();

        private Job NewJob(string provider, string name)
        {
            lock (Jobs)
            {
                var job = new Job { Provider = provider, Id = (nextId++).ToString(CultureInfo.InvariantCulture), Name = name };
                Jobs[(provider, job.Id)] = job;
                return job;
            }
        }

        private Job FindJob(string provider, string id)
        {
            lock (Jobs)
            {
                return id != null && Jobs.TryGetValue((provider, id), out var job) ? job : null;
            }
        }

        private string IssueToken(string provider)
        {
            var token = provider + "-" + Guid.NewGuid().ToString("N");
            lock (tokens)
            {
                tokens.Add(token);
            }
            return token;
        }

        private bool KnownToken(string token)
        {
            lock (tokens)
            {
                return token != null && tokens.Contains(token);
            }
        }

        private static string Bearer(StandInRequest request) => Regex.Match(request.Header("Authorization") ?? "", @"^Bearer (\S+)$").Groups[1].Value;

        /// <summary>Moves a started job one stage on and names the stage it is in, from the provider's list of stages.</summary>
        private static string Advance(Job job, params string[] stages)
        {
            lock (job)
            {
                // Each status query moves a started job one stage on, and it then stays at the
                // last stage. For example, with the stages "Pending", "In Process" and "Complete",
                // the first query gives "Pending" and the third and every later one give
                // "Complete". A real provider's status follows its own work on the media, not how
                // often it is asked.
                return stages[Math.Min(++job.StatusQueries, stages.Length) - 1];
            }
        }

        /// <summary>
        /// Captions become available after the third status query. With a real provider, they
        /// become available only when its work on the media ends.
        /// </summary>
        private static bool Done(Job job) => job.Started && !job.Cancelled && job.StatusQueries >= 3;

        private static string MediaOf(string name, byte[] data) => $"media {name} of {data.Length} bytes";

        /// <summary>The captions of a job, one per line of what was submitted, spread over the media's length.</summary>
        private static StandInResponse Captions(Job job, string format)
        {
            // The cue texts are the job's name and the text recorded for its media, not speech
            // transcribed from the media as a real provider gives.
            var lines = new[] { job.Name, job.Media }.Where(l => !string.IsNullOrEmpty(l)).ToList();
            var step = TimeSpan.FromSeconds(job.LengthSeconds > 0 ? (double)job.LengthSeconds / lines.Count : 5);
            var cues = lines.Select((text, i) => (start: TimeSpan.FromTicks(step.Ticks * i), end: TimeSpan.FromTicks(step.Ticks * (i + 1)), text)).ToList();
            string Time(TimeSpan t, string separator) => t.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture) + separator + t.Milliseconds.ToString("000", CultureInfo.InvariantCulture);
            switch ((format ?? "srt").ToLowerInvariant())
            {
                case "srt":
                    return StandInResponse.Text(string.Concat(cues.Select((c, i) => $"{i + 1}\n{Time(c.start, ",")} --> {Time(c.end, ",")}\n{c.text}\n\n")), "application/x-subrip");
                case "vtt":
                    return StandInResponse.Text("WEBVTT\n\n" + string.Concat(cues.Select(c => $"{Time(c.start, ".")} --> {Time(c.end, ".")}\n{c.text}\n\n")), "text/vtt");
                case "dfxp":
                    XNamespace tt = "http://www.w3.org/ns/ttml";
                    var document = new XElement(tt + "tt", new XAttribute(XNamespace.Xml + "lang", job.Language ?? "en"),
                        new XElement(tt + "body", new XElement(tt + "div", cues.Select(c =>
                            new XElement(tt + "p", new XAttribute("begin", Time(c.start, ".")), new XAttribute("end", Time(c.end, ".")), c.text)))));
                    return StandInResponse.Text(document.ToString(), "application/ttml+xml");
                default:
                    return null;
            }
        }

        /// <summary>The fields of a multipart/form-data body: name to (file name, content).</summary>
        private static Dictionary<string, (string fileName, byte[] data)> Form(StandInRequest request)
        {
            var fields = new Dictionary<string, (string, byte[])>();
            var boundary = Regex.Match(request.Header("Content-Type") ?? "", @"boundary=""?([^"";]+)""?").Groups[1].Value;
            if (boundary.Length == 0)
            {
                return fields;
            }
            foreach (var part in Latin1.GetString(request.Body).Split(new[] { "--" + boundary }, StringSplitOptions.None).Skip(1))
            {
                var headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0)
                {
                    continue;
                }
                var headers = part.Substring(0, headerEnd);
                var name = Regex.Match(headers, @";\s*name=""?([^"";\r\n]+)""?").Groups[1].Value;
                var fileName = Regex.Match(headers, @";\s*filename=""?([^"";\r\n]+)""?").Groups[1].Value;
                fields[name] = (fileName, Latin1.GetBytes(part.Substring(headerEnd + 4, part.Length - headerEnd - 6)));
            }
            return fields;
        }

        // ---- Cielo24: GET calls with the version, token and job id in the query ----

        private static StandInResponse Cielo24Error(string type, string comment) => StandInResponse.Json(new { ErrorType = type, ErrorComment = comment }, 400);

        /// <summary>
        /// Any non-empty user name and key sign in here and get a new token. The real Cielo24 login
        /// checks them against an account.
        /// </summary>
        [Route("GET", @"/cielo24/api/account/login")]
        private StandInResponse Cielo24Login(StandInRequest request) =>
            string.IsNullOrEmpty(request.Header("x-auth-user")) || string.IsNullOrEmpty(request.Header("x-auth-key"))
                ? Cielo24Error("LOGIN_INVALID", "A user name and key are needed.")
                : StandInResponse.Json(new { ApiToken = IssueToken("cielo24") });

        [Route("*", @"/cielo24/api/(?<area>account|job)/(?<action>(?!login)\w+)")]
        private StandInResponse Cielo24(StandInRequest request)
        {
            if (request.QueryValue("v") != "1" || !KnownToken(request.QueryValue("api_token")))
            {
                return Cielo24Error("BAD_API_TOKEN", "Unknown API token or version.");
            }
            var action = request.RouteValues["action"];
            if (action == "logout")
            {
                return StandInResponse.WithStatus(200);
            }
            if (action == "new")
            {
                var created = NewJob("cielo24", request.QueryValue("job_name"));
                created.ExternalId = request.QueryValue("external_id");
                return StandInResponse.Json(new { JobId = created.Id, TaskId = Guid.NewGuid().ToString("N") });
            }

            var job = FindJob("cielo24", request.QueryValue("job_id"));
            if (job == null)
            {
                return Cielo24Error("ITEM_NOT_FOUND", "No such job.");
            }
            switch (request.Method + " " + action)
            {
                case "GET request_upload_url":
                    return StandInResponse.Json(new { upload_url = $"{BaseUrl}cielo24/upload/{job.Id}?signature={Guid.NewGuid():N}" });
                case "POST add_media":
                    job.Media = MediaOf("upload", request.Body);
                    return StandInResponse.WithStatus(200);
                case "GET add_media":
                    job.Media = "media " + request.QueryValue("media_url");
                    return StandInResponse.WithStatus(200);
                case "GET perform_transcription":
                    if (job.Media == null || request.QueryValue("transcription_fidelity") == null)
                    {
                        return Cielo24Error("MISSING_PARAMETER", "The job has no media or no fidelity was asked for.");
                    }
                    job.Started = true;
                    return StandInResponse.Json(new { TaskId = Guid.NewGuid().ToString("N") });
                case "GET del":
                    job.Cancelled = true;
                    return StandInResponse.WithStatus(200);
                case "GET info":
                    var status = job.Started ? Advance(job, "Pending", "In Process", "Complete") : "Authorizing";
                    var tasks = new List<object> { new { TaskType = "JOB_CREATED", TaskStatus = "COMPLETE" } };
                    if (job.Started)
                    {
                        tasks.Add(new { TaskType = "JOB_PERFORM_TRANSCRIPTION", TaskStatus = status == "Complete" ? "COMPLETE" : "INPROGRESS" });
                    }
                    if (job.Cancelled)
                    {
                        tasks.Add(new { TaskType = "JOB_DELETED", TaskStatus = "COMPLETE" });
                    }
                    return StandInResponse.Json(new { JobId = job.Id, JobName = job.Name, JobStatus = status, ExternalID = job.ExternalId, Tasks = tasks });
                case "GET get_caption":
                    return !Done(job) ? Cielo24Error("JOB_NOT_COMPLETE", "The job is not complete.")
                        : Captions(job, request.QueryValue("caption_format")) ?? Cielo24Error("INVALID_OPTION", "Unknown caption format.");
                default:
                    return Cielo24Error("INVALID_URL", "Unknown action " + action);
            }
        }

        [Route("PUT", @"/cielo24/upload/(?<job>\d+)")]
        private StandInResponse Cielo24Upload(StandInRequest request)
        {
            var job = FindJob("cielo24", request.RouteValues["job"]);
            if (job == null || request.QueryValue("signature") == null)
            {
                return StandInResponse.WithStatus(403, "Not a signed upload URL.");
            }
            job.Media = MediaOf("upload", request.Body);
            return StandInResponse.WithStatus(200);
        }

        // ---- Verbit: JSON bodies (or a query) carrying the version and the customer's API token ----

        private static StandInResponse VerbitError(int status, string type, string comment) => StandInResponse.Json(new { ErrorType = type, ErrorComment = comment }, status);

        [Route("*", @"/verbit/api/job/(?<action>\w+)")]
        private StandInResponse Verbit(StandInRequest request)
        {
            var body = request.Method == "POST" ? JObject.Parse(request.BodyText) : null;
            string Value(string name) => body != null ? (string)body[name] : request.QueryValue(name);
            // Any non-empty api_token is accepted, whether or not it was ever issued. The real
            // Verbit API checks the token against the customer's account.
            if (Value("v") != "3" || string.IsNullOrEmpty(Value("api_token")))
            {
                return VerbitError(401, "Unauthorized", "An API token and version 3 are needed.");
            }
            var action = request.Method + " " + request.RouteValues["action"];
            if (action == "POST new")
            {
                var created = NewJob("verbit", Value("job_name"));
                created.ExternalId = Value("external_id");
                created.Language = Value("language");
                return StandInResponse.Json(new { job_id = created.Id, external_id = created.ExternalId });
            }

            var job = FindJob("verbit", Value("job_id"));
            if (job == null)
            {
                return VerbitError(400, "JobNotFound", "No such job.");
            }
            switch (action)
            {
                case "POST add_media":
                    if (string.IsNullOrEmpty(Value("media_url")))
                    {
                        return VerbitError(400, "MissingMediaUrl", "A media URL is needed.");
                    }
                    job.Media = "media " + Value("media_url");
                    return StandInResponse.Json(new { job_id = job.Id });
                case "POST perform_transcription":
                    if (job.Media == null)
                    {
                        return VerbitError(400, "NoMedia", "The job has no media.");
                    }
                    job.Started = true;
                    return StandInResponse.Json(new { job_id = job.Id });
                case "GET cancel":
                    job.Cancelled = true;
                    return StandInResponse.Json(new { job_id = job.Id });
                case "GET info":
                    var status = job.Cancelled ? "Canceled" : job.Started ? Advance(job, "Pending", "In Progress", "Completed") : "Pending";
                    return StandInResponse.Json(new { job_status = status, job_id = job.Id, external_id = job.ExternalId, job_name = job.Name });
                case "GET get_caption":
                    return !Done(job) ? VerbitError(400, "NotCompleted", "The job is not complete.")
                        : Captions(job, Value("caption_format")) ?? VerbitError(400, "BadFormat", "Unknown caption format.");
                default:
                    return VerbitError(400, "UnknownAction", action);
            }
        }

        // ---- AutomaticSync: JSON-RPC-like posts, and a multipart upload named by headers ----

        private static StandInResponse AutomaticSyncError(int status, string error, string description) =>
            StandInResponse.Json(new { error, error_description = description }, status);

        [Route("POST", @"/automaticsync/v1/authenticate")]
        private StandInResponse AutomaticSyncAuthenticate(StandInRequest request)
        {
            var parameters = JObject.Parse(request.BodyText)["params"];
            // Any non-empty customer id, secret and partner type get a token here. The real
            // service checks these credentials.
            return (string)JObject.Parse(request.BodyText)["method"] != "authenticate" || string.IsNullOrEmpty((string)parameters?["CustomerID"])
                || string.IsNullOrEmpty((string)parameters?["CustomerSecret"]) || string.IsNullOrEmpty((string)parameters?["PartnerType"])
                ? AutomaticSyncError(401, "invalid_client", "A partner type, customer id and secret are needed.")
                : StandInResponse.Json(new { access_token = IssueToken("automaticsync"), token_type = "Bearer", expires_in = "3600" });
        }

        [Route("POST", @"/automaticsync/v1/submissions")]
        private StandInResponse AutomaticSyncSubmissions(StandInRequest request)
        {
            if (!KnownToken(Bearer(request)))
            {
                return AutomaticSyncError(401, "invalid_token", "Unknown access token.");
            }
            if (request.Header("method") == "add_media")
            {
                var upload = FindJob("automaticsync", request.Header("X-ASTid"));
                if (upload == null || !Form(request).TryGetValue("file", out var file))
                {
                    return AutomaticSyncError(404, "not_found", "No such submission, or no file.");
                }
                upload.Media = MediaOf(request.Header("filename") ?? file.fileName, file.data);
                upload.Started = true;
                return StandInResponse.Json(new { id = upload.Id });
            }

            var call = JObject.Parse(request.BodyText);
            var parameters = (JObject)call["params"] ?? new JObject();
            if ((string)call["method"] == "create")
            {
                if (string.IsNullOrEmpty((string)parameters["App"]) || string.IsNullOrEmpty((string)parameters["Language"]))
                {
                    return AutomaticSyncError(500, "create_failed", "App and Language are required.");
                }
                var created = NewJob("automaticsync", (string)parameters["Description"]);
                created.Language = (string)parameters["Language"];
                return StandInResponse.Json(new { new_id = created.Id });
            }

            var job = FindJob("automaticsync", (string)parameters["ASTid"]);
            if (job == null)
            {
                return AutomaticSyncError(404, "not_found", "No such submission.");
            }
            switch ((string)call["method"])
            {
                case "cancel":
                    job.Cancelled = true;
                    return StandInResponse.Json(new { id = job.Id });
                case "get_details":
                    var status = job.Cancelled ? "Customer Cancelled" : job.Started ? Advance(job, "Pending", "In Process", "Succeeded") : "Awaiting Media";
                    return StandInResponse.Json(new { submission = new[] { new { id = job.Id, description = job.Name, language = job.Language, media_file = job.Media, status } } });
                case "get_results":
                    return !Done(job) ? AutomaticSyncError(404, "not_ready", "The submission has no results yet.")
                        : Captions(job, (string)parameters["ResultType"]) ?? AutomaticSyncError(404, "not_found", "Unknown result type.");
                default:
                    return AutomaticSyncError(400, "unknown_method", (string)call["method"]);
            }
        }

        // ---- Ai-Media: OAuth password grant, multipart orders, bearer-token queries ----

        [Route("POST", @"/aimedia/oauth2/token")]
        private StandInResponse AiMediaToken(StandInRequest request)
        {
            var form = request.BodyText.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => Uri.UnescapeDataString(p[1].Replace('+', ' ')));
            string Field(string name) => form.TryGetValue(name, out var value) ? value : null;
            // Any non-empty client and user credentials get a token here. A real OAuth password
            // grant checks them.
            return Field("grant_type") != "password" || new[] { "client_id", "client_secret", "username", "password" }.Any(n => string.IsNullOrEmpty(Field(n)))
                ? StandInResponse.Json(new { error = "invalid_grant", error_description = "Client and user credentials are needed." }, 401)
                : StandInResponse.Json(new { access_token = IssueToken("aimedia") });
        }

        [Route("*", @"/aimedia/order/(?<action>\w+)")]
        private StandInResponse AiMediaOrder(StandInRequest request)
        {
            if (!KnownToken(Bearer(request)))
            {
                return StandInResponse.Json(new { error = "unauthorized" }, 401);
            }
            var action = request.Method + " " + request.RouteValues["action"];
            if (action == "POST new")
            {
                var form = Form(request).ToDictionary(f => f.Key, f => Encoding.UTF8.GetString(f.Value.data));
                if (!form.TryGetValue("media_url", out var mediaUrl) || !form.TryGetValue("customer_order_id", out var customerOrderId))
                {
                    return StandInResponse.Json(new { error_code = "400", error_message = "media_url and customer_order_id are required." }, 400);
                }
                var created = NewJob("aimedia", form.TryGetValue("title", out var title) ? title : null);
                created.ExternalId = customerOrderId;
                created.Media = "media " + mediaUrl;
                // An Ai-Media order is started as soon as it is created here, so its first status
                // query already counts toward completion.
                created.Started = true;
                return StandInResponse.Json(new { order_id = long.Parse(created.Id, CultureInfo.InvariantCulture), customer_order_id = customerOrderId });
            }

            var job = FindJob("aimedia", request.QueryValue("order_id"));
            if (job == null)
            {
                return StandInResponse.Json(new { error_code = "400", error_message = "No such order." }, 400);
            }
            switch (action)
            {
                case "GET status":
                    var status = Advance(job, "PENDING", "IN_PROGRESS", "COMPLETED");
                    return StandInResponse.Json(new { order_id = job.Id, title = job.Name, customer_order_id = job.ExternalId, status, status_description = "The order is " + status.ToLowerInvariant() });
                case "GET caption":
                    return Done(job) ? Captions(job, "srt") : StandInResponse.Json(new { error_code = "400", error_message = "The order is not complete." }, 400);
                default:
                    return StandInResponse.WithStatus(404, action);
            }
        }

        // ---- Rev: orders and their attachments, signed "Rev <client key>:<user key>" ----

        [Route("*", @"/rev/api/v1/(?<kind>orders|attachments)(/(?<id>[^/]+))?(/(?<action>\w+))?")]
        private StandInResponse Rev(StandInRequest request)
        {
            // Only the form of the two keys is checked, not their values. The real Rev API rejects
            // keys that belong to no account.
            var keys = Regex.Match(request.Header("Authorization") ?? "", @"^Rev ([^:\s]+):(\S+)$");
            if (!keys.Success)
            {
                return StandInResponse.Json(new { code = 10001, message = "Client and user keys are needed." }, 401);
            }
            var id = request.RouteValues["id"];
            if (request.Method == "POST" && request.RouteValues["kind"] == "orders" && id.Length == 0)
            {
                var order = JObject.Parse(request.BodyText);
                var input = order["caption_options"]?["inputs"]?.FirstOrDefault();
                if (input == null || string.IsNullOrEmpty((string)input["external_link"] ?? (string)input["uri"]))
                {
                    return StandInResponse.Json(new { code = 20001, message = "One input with a link is needed." }, 400);
                }
                var created = NewJob("rev", "order " + (string)order["client_ref"]);
                created.ExternalId = (string)order["client_ref"];
                created.Media = "media " + ((string)input["external_link"] ?? (string)input["uri"]);
                created.LengthSeconds = (int?)input["video_length_seconds"] ?? 0;
                created.Language = (string)order["caption_options"]["subtitle_languages"]?.FirstOrDefault();
                // A Rev order counts as started at once. Its status then moves on with each GET of
                // the order, not with the provider's work on it.
                created.Started = true;
                return StandInResponse.Json(new { order_number = created.Id, client_ref = created.ExternalId, status = "pending" }, 201);
            }

            if (request.RouteValues["kind"] == "attachments")
            {
                var captioned = FindJob("rev", id.Replace("-caption", ""));
                return captioned != null && Done(captioned) && request.RouteValues["action"] == "content"
                    ? Captions(captioned, "srt") : StandInResponse.Json(new { code = 30001, message = "No such attachment." }, 404);
            }
            var job = FindJob("rev", id);
            if (job == null)
            {
                return StandInResponse.Json(new { code = 30002, message = "No such order." }, 404);
            }
            var status = job.Cancelled ? "cancelled" : Advance(job, "pending", "scoped", "complete");
            return StandInResponse.Json(new
            {
                order_number = job.Id,
                client_ref = job.ExternalId,
                status,
                caption = new { total_length_seconds = job.LengthSeconds },
                attachments = Done(job) ? new[] { new { kind = "caption", name = $"order-{job.Id}.srt", id = job.Id + "-caption" } } : null,
            });
        }

        // ---- 3Play Media: media files with the customer's API key in the query ----

        [Route("*", @"/3play/files(/(?<id>\d+))?(/(?<action>\w+))?")]
        private StandInResponse ThreePlayMedia(StandInRequest request)
        {
            // Any non-empty apikey is accepted here. The real 3Play Media API checks the key
            // against an account.
            if (string.IsNullOrEmpty(request.QueryValue("apikey")))
            {
                return StandInResponse.Json(new { ErrorType = "unauthorized", ErrorComment = "An API key is needed." }, 401);
            }
            var id = request.RouteValues["id"];
            if (request.Method == "POST" && id.Length == 0)
            {
                var file = JObject.Parse(request.BodyText);
                if (string.IsNullOrEmpty((string)file["link"]) || (int?)file["turnaround_level_id"] == null)
                {
                    return StandInResponse.Json(new { ErrorType = "invalid_parameters", ErrorComment = "A link and a turnaround level are needed." }, 400);
                }
                var created = NewJob("3play", (string)file["name"]);
                created.Media = "media " + (string)file["link"];
                created.Started = true;
                return StandInResponse.Json(new { id = int.Parse(created.Id, CultureInfo.InvariantCulture), name = created.Name, state = "new_arrival", turnaround_level_id = (int)file["turnaround_level_id"] });
            }

            var job = FindJob("3play", id);
            if (job == null)
            {
                return StandInResponse.Json(new { ErrorType = "not_found", ErrorComment = "No such media file." }, 404);
            }
            if (request.RouteValues["action"] == "captions")
            {
                return Done(job) ? Captions(job, request.QueryValue("format")) ?? StandInResponse.Json(new { ErrorType = "invalid_format", ErrorComment = "Unknown format." }, 400)
                    : StandInResponse.Json(new { ErrorType = "not_complete", ErrorComment = "The media file is not complete." }, 400);
            }
            // Each GET of a media file moves it one stage on. The captions action does not move it
            // on.
            return StandInResponse.Json(new { id = int.Parse(job.Id, CultureInfo.InvariantCulture), name = job.Name, state = Advance(job, "new_arrival", "transcribing", "complete") });
        }
    }
}
