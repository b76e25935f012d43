/*
 * Exposes a few Webex REST reads as typed async calls on top of the shared HTTP REST base client,
 * which is given a fixed client name and the API base URL from settings. Each public getter builds
 * a relative path and passes it to the base class's GetContentWithLoggingAsync, returning the
 * resulting status together with the deserialized body. The overrides customize the base client:
 * response times become rolling-counter metrics, and 400 and 403 replies are logged with their
 * body and mapped to statuses. One static telemetry client is shared by every instance; when it
 * cannot be created, metrics are silently skipped.
 */
using Newtonsoft.Json;
using Talmevel.Log.Application;
using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.MeetingImport.Lib.Configuration;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api;
using Talmevel.MeetingImport.Lib.Models.Api.Webex;
using Talmevel.MeetingImport.Lib.Models.Api.Webex.Rest;
using Talmevel.MeetingImport.Lib.Models.Api.Zoom;
using Talmevel.MeetingImport.Lib.Utils;
using Talmevel.Telemetry;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Talmevel.MeetingImport.Lib.Clients.WebexIntegration
{
    public class WebexRestApiClient : HttpRestApiClient
    {
        /// <summary>
        /// Telemetry client for metric logging
        /// </summary>
        private static ITelemetryClient telemetryClient;

        private static readonly string ClientName = "WebexRestApiClient";
        /// <summary>
        /// Read once from settings when the type is first initialized, so every instance uses the
        /// same base URL and later setting changes are not seen by new instances.
        /// </summary>
        private static readonly string ApiDomain = MeetingImportSettings.Default.WebexApiUrl;

        public WebexRestApiClient(IHttpClientFactory httpClientFactory, IOAuthClient oAuthClient)
            : base(httpClientFactory, oAuthClient, WebexRestApiClient.ClientName, WebexRestApiClient.ApiDomain)
        {
            // Runs on every construction, but the null check inside means only the first
            // successful creation assigns the shared static client.
            InitializeTelemetry();
        }

        private static void InitializeTelemetry()
        {
            try
            {
                if (telemetryClient == null)
                {
                    telemetryClient = BaseTelemetryClient.GetDefaultTelemetryClient();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed so constructing the API client never fails
                // because telemetry is unavailable; the field then stays null.
                Logger.LogSafe(
                    EventDefinition.MeetingImportLib_WebexRestApiClient_InitializeTelemetry_Exception,
                    ex);
            }
        }

        #region Send API Request

        /// <summary>
        /// Fires response-time telemetry for an HTTP action
        /// </summary>
        /// <param name="requestPath">Path of the API endpoint</param>
        /// <param name="httpMethod">HTTP method of the request (GET/POST)</param>
        /// <param name="responseTime">How long the request took, in ms</param>
        protected override void FireResponseTimeTelemetry(string requestPath, HttpMethod httpMethod, long responseTime)
        {
            try
            {
                // Null when initialization failed, in which case the timing is dropped without
                // error.
                if (telemetryClient != null)
                {
                    // The metric name is built from the request path and method plus the
                    // "WebexRestApi" label, while the dimensions come from the Webex helper.
                    telemetryClient.LogMetric(
                        new Metric(
                            ZoomTelemetryHelper.GetMetricNameFromApiRequestPath(requestPath, httpMethod, "WebexRestApi"),
                            responseTime, // Response Time (in MS)
                            useRollingCounter: true, // Use a rolling counter because we want to handle multiple logging events/second
                            useMovingAverage: false, // Means we do not need a moving average
                            includePodName: false, // Don't include podName since this is an application wide process
                            dimensions: WebexTelemetryHelper.GetTelemetryDimensions()
                        )
                    );
                }
            }
            catch (Exception ex)
            {
                // Any exception from metric logging is logged and swallowed, so no exception
                // leaves this hook.
                Logger.LogSafe(
                    EventDefinition.MeetingImportLib_WebexRestApiClient_FireResponseTimeTelemetry_Exception,
                    ex);
            }
        }

        /// <summary>
        /// Handle any Bad Request responses from APIs
        ///
        /// 400 - Bad Request
        /// </summary>
        protected override HttpApiResponseStatus HandleBadRequestResponse(string requestPath, string content)
        {
            Logger.LogSafe(
                EventDefinition.MeetingImportLib_WebexRestApiClient_BadRequest,
                requestPath,
                content);

            // Every 400 maps to BadRequest whatever the body says; the body only goes into the
            // log.
            return HttpApiResponseStatus.BadRequest;
        }

        /// <summary>
        /// Handle any Forbidden responses from APIs
        ///
        /// 403 - Forbidden error responses
        /// </summary>
        protected override HttpApiResponseStatus HandleForbiddenResponse(string requestPath, string content)
        {
            Logger.LogSafe(
                EventDefinition.MeetingImportLib_WebexRestApiClient_Forbidden,
                requestPath,
                content);
            return HttpApiResponseStatus.Forbidden;
        }
        #endregion
        /// <summary>
        /// The userID is interpolated directly as the last path segment, and the call delegates to
        /// the base fetch with the shared Get_Exception event.
        /// </summary>
        public async Task<(HttpApiResponseStatus, GetPersonDetailsResponse)> GetPersonDetailsAsync(string userID)
        {
            var getEventDefinition = EventDefinition.MeetingImportLib_WebexRestApiClient_Get_Exception;
            return await this.GetContentWithLoggingAsync<GetPersonDetailsResponse>($"/v1/people/{userID}", getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, GetMeetingPreferenceDetailsResponse)> GetMeetingPreferenceDetailsAsync()
        {
             var getEventDefinition = EventDefinition.MeetingImportLib_WebexRestApiClient_Get_Exception;
            // The path is fixed with no identifier or query, unlike the id-based getters.
            return await this.GetContentWithLoggingAsync<GetMeetingPreferenceDetailsResponse>($"/v1/meetingPreferences", getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, GetListRolesResponse)> GetListRolesAsync()
        {
            var getEventDefinition = EventDefinition.MeetingImportLib_WebexRestApiClient_Get_Exception;
            return await this.GetContentWithLoggingAsync<GetListRolesResponse>($"/v1/roles", getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, GetListMeetingInviteesResponse)> GetListMeetingInviteesAsync(string meetingUuid)
        {
            var getEventDefinition = EventDefinition.MeetingImportLib_WebexRestApiClient_Get_Exception;
            // max=100 limits the invitees asked for in this single request; no further pages are
            // requested here, so a meeting with more invitees yields only the first batch the API
            // returns.
            return await this.GetContentWithLoggingAsync<GetListMeetingInviteesResponse>($"/v1/meetingInvitees?meetingId={meetingUuid}&max=100", getEventDefinition).ConfigureAwait(false);
        }

        public async Task<(HttpApiResponseStatus, GetAMeetingResponse)> GetAMeetingAsync(string meetingUuid)
        {
            var getEventDefinition = EventDefinition.MeetingImportLib_WebexRestApiClient_Get_Exception;
            // The meeting id is inserted as a path segment; status and body come back as the tuple
            // from the base call.
            return await this.GetContentWithLoggingAsync<GetAMeetingResponse>($"/v1/meetings/{meetingUuid}", getEventDefinition).ConfigureAwait(false);
        }
    }
}
