/*
 * Each public call builds a BodyContent tagged with an operation type. Apart from the ticket call
 * itself, each goes through SendWithTicketAsync. That method gets a session ticket on first use
 * and keeps it in the instance for later calls. SendMessageAsync wraps the body with the email,
 * site name and ticket, serializes it and posts it to the service URL. It then loads the reply and
 * returns a status together with the parsed document and a namespace manager, both of which the
 * callers query with prefixed XPath. List calls also copy the total and returned match counts. The
 * telemetry client is a static shared by every instance, and the overridden base hooks log and
 * report through it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Talmevel.Log.Application;
using Talmevel.MeetingImport.Lib.Configuration;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api.Webex;
using Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml;
using Talmevel.MeetingImport.Lib.Utils;
using Talmevel.Telemetry;

namespace Talmevel.MeetingImport.Lib.Clients.WebexIntegration
{
    /// <summary>
    /// Client for the XML API of one Webex site: recordings, attendees and session info. Each request is a
    /// message posted to the site's XML service; the OAuth access token is first exchanged for a session
    /// ticket, which later requests carry in their security context. A reply whose result is not SUCCESS
    /// gives WebexXmlApiFailure (NoRecordingsFound for the "no record found" exception).
    /// </summary>
    public class WebexXmlApiClient : HttpOAuthApiClient
    {
        /// <summary>
        /// Each type string selects the service operation that the body's type attribute asks for.
        /// </summary>
        private const string AuthenticateUserType = "java:com.webex.service.binding.user.AuthenticateUser";
        private const string LstRecordingType = "java:com.webex.service.binding.ep.LstRecording";
        private const string LstMeetingAttendeeType = "java:com.webex.service.binding.attendee.LstMeetingAttendee";
        private const string GetSessionInfoType = "java:com.webex.service.binding.ep.GetSessionInfo";
        /// <summary>
        /// Compared with the reply's exceptionID to tell an empty result apart from other failures.
        /// </summary>
        private const string NoRecordFoundExceptionId = "000015";

        /// <summary>
        /// Built once for MessageRoot and shared by every instance and call.
        /// </summary>
        private static readonly XmlSerializer MessageSerializer = new XmlSerializer(typeof(MessageRoot));

        /// <summary>
        /// Set by the first constructor whose creation attempt succeeds. If creation throws it
        /// stays null, and response-time telemetry is then skipped.
        /// </summary>
        private static ITelemetryClient telemetryClient;

        private readonly string serviceUrl;
        private readonly string siteName;
        private readonly string email;
        /// <summary>
        /// Empty until the first ticketed call. The shown code sets it only in SendWithTicketAsync
        /// and never clears it.
        /// </summary>
        private string sessionTicket;

        public WebexXmlApiClient(IHttpClientFactory httpClientFactory, IOAuthClient oAuthClient, string siteName, string email)
            : base(httpClientFactory, oAuthClient, "WebexXmlApiClient", string.Format(MeetingImportSettings.Default.WebexXmlServiceUrl, siteName))
        {
            // Read back from the client that the base class built from the service URL formatted
            // with the site name.
            this.serviceUrl = httpClient.BaseAddress.ToString();
            this.siteName = siteName;
            this.email = email;
            try
            {
                // ?? keeps a client made by an earlier instance; a failure is logged and
                // construction still completes.
                telemetryClient = telemetryClient ?? BaseTelemetryClient.GetDefaultTelemetryClient();
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_WebexXmlApiClient_InitializeTelemetry_Exception, ex);
            }
        }

        /// <summary>
        /// Exchanges the OAuth access token for a session ticket of this site and user.
        /// </summary>
        public async Task<GetSessionTicketResponse> GetSessionTicketAsync()
        {
            // Loads the access token into oAuthTokenCache before it is put into the message body.
            // No ticket is sent because this call is the one that obtains it.
            await EnsureAccessTokenAsync().ConfigureAwait(false);
            var body = new BodyContent { type = AuthenticateUserType, accessToken = oAuthTokenCache };
            // SessionTicket is null when the call failed (the reply is then null) or the reply has
            // no sessionTicket node.
            var (status, reply, names) = await SendMessageAsync(nameof(GetSessionTicketAsync), body, null).ConfigureAwait(false);
            return new GetSessionTicketResponse
            {
                ResponseStatus = status,
                SessionTicket = reply?.SelectSingleNode("//use:sessionTicket", names)?.InnerText
            };
        }

        /// <summary>
        /// Lists recordings created between the two times (both optional, in UTC), narrowed to one recording
        /// when recordingId is given, from the startFrom-th match on.
        /// </summary>
        public async Task<GetRecordingsResponse> GetRecordingsAsync(DateTime? createTimeStart, DateTime? createTimeEnd, string recordingId, int startFrom)
        {
            var body = new BodyContent { type = LstRecordingType, listControl = new ListControl { startFrom = startFrom }, recordingID = recordingId };
            // A time scope is added only when at least one bound is given. Each bound is converted
            // to UTC, formatted with the invariant culture and tagged with the UTC time zone ID.
            if (createTimeStart.HasValue || createTimeEnd.HasValue)
            {
                body.createTimeScope = new CreateTimeScope
                {
                    createTimeStart = createTimeStart?.ToUniversalTime().ToString(WebexConstants.DateTimeFormat, CultureInfo.InvariantCulture),
                    createTimeEnd = createTimeEnd?.ToUniversalTime().ToString(WebexConstants.DateTimeFormat, CultureInfo.InvariantCulture),
                    timeZoneID = WebexConstants.UtcTimezoneId
                };
            }

            // The list exists before the send, so a failed call still returns an empty list rather
            // than null.
            var response = new GetRecordingsResponse { WebexRecordings = new List<WebexRecording>() };
            var (status, reply, names) = await SendWithTicketAsync(nameof(GetRecordingsAsync), body).ConfigureAwait(false);
            response.ResponseStatus = status;
            if (status == HttpApiResponseStatus.Success)
            {
                foreach (XmlNode node in reply.SelectNodes("//ep:recording", names))
                {
                    response.WebexRecordings.Add(WebexRecording.BuildFromXmlNode(node, names));
                }
                // The prefix picks the namespace of the matchingRecords element for this reply
                // type.
                ReadCounts(response, reply, names, "ep");
            }

            return response;
        }

        /// <summary>
        /// Lists the attendees of a meeting (by its session key), from the startFrom-th on.
        /// </summary>
        public async Task<GetMeetingAttendeeResponse> GetMeetingAttendeeAsync(string sessionKey, int startFrom)
        {
            var body = new BodyContent { type = LstMeetingAttendeeType, listControl = new ListControl { startFrom = startFrom }, meetingKey = sessionKey };
            var response = new GetMeetingAttendeeResponse { WebexMeetingAttendees = new List<MeetingParticipant>() };
            var (status, reply, names) = await SendWithTicketAsync(nameof(GetMeetingAttendeeAsync), body).ConfigureAwait(false);
            response.ResponseStatus = status;
            if (status == HttpApiResponseStatus.Success)
            {
                foreach (XmlNode node in reply.SelectNodes("//att:attendee", names))
                {
                    response.WebexMeetingAttendees.Add(MeetingParticipant.BuildFromWebexXmlNode(node, names));
                }
                ReadCounts(response, reply, names, "att");
            }

            return response;
        }

        /// <summary>
        /// Reads whether a session (by its session key) took place in a personal meeting room.
        /// </summary>
        public async Task<GetSessionInfoResponse> GetSessionInfoAsync(string sessionKey)
        {
            var body = new BodyContent { type = GetSessionInfoType, sessionKey = sessionKey };
            var (status, reply, names) = await SendWithTicketAsync(nameof(GetSessionInfoAsync), body).ConfigureAwait(false);
            var response = new GetSessionInfoResponse { ResponseStatus = status };
            // IsPersonalMeetingRoom keeps its default when the call failed or the node is missing
            // or is not a boolean bool.TryParse accepts.
            if (status == HttpApiResponseStatus.Success && bool.TryParse(reply.SelectSingleNode("//ep:isPersonalMeetingRoom", names)?.InnerText, out var isPersonalMeetingRoom))
            {
                response.IsPersonalMeetingRoom = isPersonalMeetingRoom;
            }

            return response;
        }

        private async Task<(HttpApiResponseStatus, XmlDocument, XmlNamespaceManager)> SendWithTicketAsync(string methodName, BodyContent body)
        {
            // On a failed ticket request its status is returned with a null reply; callers read
            // the reply only on Success.
            if (string.IsNullOrEmpty(sessionTicket))
            {
                var ticketResponse = await GetSessionTicketAsync().ConfigureAwait(false);
                if (ticketResponse.ResponseStatus != HttpApiResponseStatus.Success)
                {
                    return (ticketResponse.ResponseStatus, null, null);
                }
                sessionTicket = ticketResponse.SessionTicket;
            }

            return await SendMessageAsync(methodName, body, sessionTicket).ConfigureAwait(false);
        }

        /// <summary>
        /// Posts one message and reads the result from its header. Never throws: failures are logged and
        /// returned as a status with no reply.
        /// </summary>
        private async Task<(HttpApiResponseStatus, XmlDocument, XmlNamespaceManager)> SendMessageAsync(string methodName, BodyContent body, string ticket)
        {
            var message = new MessageRoot
            {
                xmlns = new XmlSerializerNamespaces(),
                header = new Header { securityContext = new SecurityContext { email = email, siteName = siteName, sessionTicket = ticket } },
                body = new Body { bodyContent = body },
                logMethodName = methodName
            };
            // Declaring the prefixes on the root lets the serialized message use serv and xsi.
            message.xmlns.Add("serv", "http://www.webex.com/schemas/2002/06/service");
            message.xmlns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

            try
            {
                string requestXml;
                using (var writer = new StringWriter())
                {
                    MessageSerializer.Serialize(writer, message, message.xmlns);
                    requestXml = writer.ToString();
                }

                // A non-success HTTP status is passed through unchanged, with no document.
                var (status, content) = await SendRequestAsync(serviceUrl, HttpMethod.Post, new StringContent(requestXml, Encoding.UTF8, "application/xml")).ConfigureAwait(false);
                if (status != HttpApiResponseStatus.Success)
                {
                    return (status, null, null);
                }

                var reply = new XmlDocument();
                reply.LoadXml(content);
                var names = new WebexXmlNamespaceManagerBuilder(reply.NameTable).AddUser().AddEp().AddAttendee().AddMeeting().Build();
                // A missing result node also counts as failure, since null is not "SUCCESS". The
                // failed reply is still returned for the caller.
                if (reply.SelectSingleNode("/serv:message/serv:header/serv:response/serv:result", names)?.InnerText != "SUCCESS")
                {
                    var exceptionId = reply.SelectSingleNode("//serv:response/serv:exceptionID", names)?.InnerText;
                    ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_WebexXmlApiClient_Failure, message.logMethodName, reply.SelectSingleNode("//serv:response/serv:reason", names)?.InnerText, exceptionId);
                    return (exceptionId == NoRecordFoundExceptionId ? HttpApiResponseStatus.NoRecordingsFound : HttpApiResponseStatus.WebexXmlApiFailure, reply, names);
                }

                return (HttpApiResponseStatus.Success, reply, names);
            }
            catch (Exception ex)
            {
                // Serialization, network and XML parse errors all end here as UnknownError, so
                // callers only ever see a status.
                ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_WebexXmlApiClient_Exception, message.logMethodName, ex);
                return (HttpApiResponseStatus.UnknownError, null, null);
            }
        }

        private static void ReadCounts(WebexXmlPaginableResponse response, XmlDocument reply, XmlNamespaceManager names, string prefix)
        {
            // A missing or unparsable count becomes 0, because TryParse sets its out value to 0 on
            // failure.
            int.TryParse(reply.SelectSingleNode($"//{prefix}:matchingRecords/serv:total", names)?.InnerText, out var total);
            int.TryParse(reply.SelectSingleNode($"//{prefix}:matchingRecords/serv:returned", names)?.InnerText, out var returned);
            response.TotalCount = total;
            response.ReturnedCount = returned;
        }

        /// <summary>
        /// The metric name comes from the request URL's path and HTTP method under the WebexXmlApi
        /// label. Any exception is logged and swallowed, so telemetry cannot fail a request.
        /// </summary>
        protected override void FireResponseTimeTelemetry(string requestPath, HttpMethod httpMethod, long responseTime)
        {
            try
            {
                telemetryClient?.LogMetric(new Metric(
                    ZoomTelemetryHelper.GetMetricNameFromApiRequestPath(new Uri(requestPath).AbsolutePath, httpMethod, "WebexXmlApi"),
                    responseTime,
                    useRollingCounter: true,
                    useMovingAverage: false,
                    includePodName: false,
                    dimensions: WebexTelemetryHelper.GetTelemetryDimensions()));
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_WebexXmlApiClient_FireResponseTimeTelemetry_Exception, ex);
            }
        }

        /// <summary>
        /// Logs the path and body, then maps the response to the BadRequest status.
        /// </summary>
        protected override HttpApiResponseStatus HandleBadRequestResponse(string requestPath, string content)
        {
            ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_WebexXmlApiClient_BadRequest, requestPath, content);
            return HttpApiResponseStatus.BadRequest;
        }

        /// <summary>
        /// Logs the path and body, then maps the response to the Forbidden status.
        /// </summary>
        protected override HttpApiResponseStatus HandleForbiddenResponse(string requestPath, string content)
        {
            ApplicationLogger.LogSafe(EventDefinition.MeetingImportLib_WebexXmlApiClient_Forbidden, requestPath, content);
            return HttpApiResponseStatus.Forbidden;
        }
    }
}
