/*
 * Downloads recording files from Zoom through the OAuth HTTP base client, sending the token as an
 * access_token query parameter on the file URL. GetFileDownloadStreamAsync is the core path: it
 * tries the caller's download token, falls back to the cached OAuth token, and refreshes that
 * token once on a 401, wrapping each request in a retry on 500 and 503 replies. GetFirstBytesAsync
 * reads the head of a stream from that path, and AddAccessTokenToDownloadUrls picks one token and
 * writes it into recording file URLs. URLs that reach the log pass through RedactAccessToken
 * first, and a refreshed token is written back into the base class's shared oAuthTokenCache.
 */
using Newtonsoft.Json;
using Talmevel.Data.Public.Models.ZoomApi;
using Talmevel.Log.Application;
using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.MeetingImport.Lib.Configuration;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api.Zoom;
using Talmevel.MeetingImport.Lib.Utils;
using Talmevel.Shared.Helpers;
using Talmevel.Telemetry;
using Polly;
using Polly.Retry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Talmevel.MeetingImport.Lib.Clients.Zoom
{
    public class ZoomFileDownloadClient : HttpOAuthApiClient
    {
        /// <summary>
        /// Telemetry client for metric logging
        /// </summary>
        private static ITelemetryClient telemetryClient;

        /// <summary>
        /// The base address and client name are fixed here rather than read from settings.
        /// </summary>
        public ZoomFileDownloadClient(IHttpClientFactory httpClientFactory, IOAuthClient oauthClient) : base(httpClientFactory, oauthClient, "ZoomFileDownloadClient", "https://api.zoom.us/")
        {
            // Assigns the static telemetry client only on the first successful creation; failures
            // leave it null and are logged inside.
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
                Logger.LogSafe(
                    EventDefinition.ZoomLib_ZoomApiClient_InitializeTelemetry_Exception,
                    ex);
            }
        }

        /// <summary>
        /// The same parameter name is used to insert tokens into URLs and to blank them out for
        /// logging.
        /// </summary>
        private static readonly string AccessTokenQueryStringParamName = "access_token";

        /// <summary>
        /// Replaces the access_token value with a placeholder so URLs can be logged; null or
        /// whitespace input is returned unchanged, and if rewriting throws, an empty string is
        /// returned so the raw URL with its token is never handed back.
        /// </summary>
        private static string RedactAccessToken(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return url;
            }
            try
            {
                return WebHelpers.AddOrReplaceQueryParameterValue(url, AccessTokenQueryStringParamName, "REDACTED");
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public async Task<(HttpApiResponseStatus, HttpResponseMessage)> GetFileDownloadStreamAsync(string url, string accessToken)
        {
            // Starts as UnknownError with no response: if no download token is given and the cache
            // is still empty after EnsureAccessTokenAsync, no request is sent and this pair is
            // returned and logged as an error.
            HttpApiResponseStatus responseStatus = HttpApiResponseStatus.UnknownError;
            HttpResponseMessage httpResponse = null;
            try
            {
                // Runs before any request so the fallback branch has a cached OAuth token to use.
                await EnsureAccessTokenAsync().ConfigureAwait(false);

                // Retries only 503 and 500 replies, up to 3 more times at 500, 1000 and 2000 ms;
                // other statuses return at once, and exceptions from GetAsync are not retried but
                // reach the outer catch.
                var serviceUnavailablePolicy = Policy
                    .HandleResult<HttpResponseMessage>(r => r.StatusCode == HttpStatusCode.ServiceUnavailable || r.StatusCode == HttpStatusCode.InternalServerError)
                    .WaitAndRetryAsync(
                        3,
                        retryAttempt => TimeSpan.FromMilliseconds(500 * Math.Pow(2, retryAttempt - 1)));

                if (!string.IsNullOrWhiteSpace(accessToken))
                {
                    url = WebHelpers.AddOrReplaceQueryParameterValue(url, AccessTokenQueryStringParamName, accessToken);
                    // ResponseHeadersRead returns as soon as headers arrive without buffering the
                    // body; the response is returned undisposed, so reading and disposing it falls
                    // to the caller.
                    httpResponse = await serviceUnavailablePolicy.ExecuteAsync(async () => await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false)).ConfigureAwait(false);
                    responseStatus = ToHttpApiResponseStatus(httpResponse.StatusCode);
                }

                // Any status other than Success, NotFound and Forbidden moves on to the cached
                // OAuth token, including the UnknownError left when no download token was given;
                // for example, a 401 on the download token leads here.
                if (responseStatus != HttpApiResponseStatus.Success && responseStatus != HttpApiResponseStatus.NotFound && responseStatus != HttpApiResponseStatus.Forbidden && !string.IsNullOrWhiteSpace(oAuthTokenCache))
                {
                    // url keeps the last token set, which is the value the error and exception
                    // logs redact.
                    url = WebHelpers.AddOrReplaceQueryParameterValue(url, AccessTokenQueryStringParamName, oAuthTokenCache);
                    httpResponse = await serviceUnavailablePolicy.ExecuteAsync(async () => await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false)).ConfigureAwait(false);

                    responseStatus = ToHttpApiResponseStatus(httpResponse.StatusCode);
                    // On a 401 with the cached token, a new token is fetched from oAuthClient,
                    // stored in the shared cache for later calls, and the download is tried once
                    // more; there is no further refresh after that.
                    if (responseStatus == HttpApiResponseStatus.Unauthorized)
                    {
                        oAuthTokenCache = await oAuthClient.GetAccessTokenAsync().ConfigureAwait(false);

                        url = WebHelpers.AddOrReplaceQueryParameterValue(url, AccessTokenQueryStringParamName, oAuthTokenCache);
                        httpResponse = await serviceUnavailablePolicy.ExecuteAsync(async () => await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false)).ConfigureAwait(false);

                        responseStatus = ToHttpApiResponseStatus(httpResponse.StatusCode);
                    }
                }

                // Successes, NotFound and Forbidden are returned without an error log; every other
                // final status is logged with the token redacted.
                if (responseStatus != HttpApiResponseStatus.Success && responseStatus != HttpApiResponseStatus.NotFound && responseStatus != HttpApiResponseStatus.Forbidden)
                {
                    Logger.LogSafe(EventDefinition.ZoomLib_ZoomApiClient_GetFileDownloadStreamAsync_Error, RedactAccessToken(url), responseStatus.ToString());
                }
            }
            catch (Exception ex)
            {
                // On an exception the status and response from the last completed attempt, if any,
                // are returned unchanged.
                Logger.LogSafe(
                    EventDefinition.ZoomLib_ZoomApiClient_GetFileDownloadStreamAsync_Exception,
                    RedactAccessToken(url),
                    ex);
            }

            return (responseStatus, httpResponse);
        }

        public async Task<(HttpApiResponseStatus, string)> GetFirstBytesAsync(string url, int numberOfBytes, string downloadToken)
        {
            HttpApiResponseStatus status = HttpApiResponseStatus.UnknownError;
            HttpResponseMessage response;
            string content = string.Empty;

            (status, response) = await GetFileDownloadStreamAsync(url, downloadToken).ConfigureAwait(false);
            // Only a successful response has its body read; otherwise content stays empty and the
            // status is returned as is.
            if (status == HttpApiResponseStatus.Success)
            {
                // Get the stream of the content.
                using (var contentStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                // Read what we need from it
                {
                    // A single Read goes into a fixed 1000-byte buffer and the whole buffer is
                    // then decoded as UTF-8, so content comes from at most the first 1000 bytes of
                    // the file.
                    byte[] buffer = new byte[1000];
                    contentStream.Read(buffer, 0, 1000);
                    contentStream.Close();
                    content = Encoding.UTF8.GetString(buffer);
                }
            }
            else
            {
                // response is null when no request was sent, hence the null-conditional status
                // code.
                Logger.LogSafe(
                    EventDefinition.ZoomLib_ZoomApiClient_GetFirstBytesAsync_Error,
                    response?.StatusCode.ToString(), // The url may have an access_token query param
                    RedactAccessToken(url));
            }

            return (status, content);
        }

        #region Send API Request

        /// <summary>
        /// Fires response-time telemetry for an HTTP action
        /// Splits up URL for greater uniqueness instead of by entire API endpoint
        /// </summary>
        /// <param name="requestPath">Path of the API endpoint</param>
        /// <param name="httpMethod">HTTP method of the request (GET/POST)</param>
        /// <param name="responseTime">How long the request took, in ms</param>
        protected override void FireResponseTimeTelemetry(string requestPath, HttpMethod httpMethod, long responseTime)
        {
            try
            {
                if (telemetryClient != null)
                {
                    // Response time goes into a rolling-counter metric labelled "ZoomAPI" with
                    // Zoom dimensions; a null client skips it and any exception is logged and
                    // swallowed.
                    telemetryClient.LogMetric(
                        new Metric(
                            ZoomTelemetryHelper.GetMetricNameFromApiRequestPath(requestPath, httpMethod, "ZoomAPI"),
                            responseTime, // Response Time (in MS)
                            useRollingCounter: true, // Use a rolling counter because we want to handle multiple logging events/second
                            useMovingAverage: false, // Means we do not need a moving average
                            includePodName: false, // Don't include podName since this is an application wide process
                            dimensions: ZoomTelemetryHelper.GetZoomTelemetryDimensions()
                        )
                    );
                }
            }
            catch (Exception ex)
            {
                Logger.LogSafe(
                    EventDefinition.ZoomLib_ZoomApiClient_FireResponseTimeTelemetry_Exception,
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
            // Checks run in order and the first match wins; a body matching none of them yields
            // UnknownError rather than a bad-request status. Content must be non-null, since
            // Contains and IndexOf are called on it directly.
            HttpApiResponseStatus status = HttpApiResponseStatus.UnknownError;

            // This match and the next are case-sensitive, and both map to NoPermissionToApi while
            // logging different events.
            if (content.Contains("No permission"))
            {
                status = HttpApiResponseStatus.NoPermissionToApi;
                Logger.LogSafe(
                    EventDefinition.ZoomLib_ZoomApiClient_ZoomApi_NoPermission,
                    HttpStatusCode.BadRequest.ToString(),
                    requestPath,
                    content);
            }
            else if (content.Contains("Invalid access token, does not contain scopes"))
            {
                status = HttpApiResponseStatus.NoPermissionToApi;
                Logger.LogSafe(
                    EventDefinition.ZoomLib_ZoomApiClient_ZoomApi_LackingCorrectScope,
                    HttpStatusCode.BadRequest.ToString(),
                    requestPath,
                    content);
            }
            else if (content.IndexOf("only available", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // This check ignores case: a body such as "This feature is Only Available to paid
                // accounts" maps to ApiNotSupported.
                status = HttpApiResponseStatus.ApiNotSupported;
                Logger.LogSafe(
                    EventDefinition.ZoomLib_ZoomApiClient_ZoomApi_PaidAccountsOnly,
                    HttpStatusCode.BadRequest.ToString(),
                    requestPath,
                    content);
            }
            else
            {
                Logger.LogSafe(
                    EventDefinition.ZoomLib_ZoomApiClient_ZoomApi_BadRequest,
                    HttpStatusCode.BadRequest.ToString(),
                    requestPath,
                    content);
            }

            return status;
        }

        /// <summary>
        /// Handle any Forbidden responses from APIs
        ///
        /// 403 - Forbidden error responses
        /// </summary>
        protected override HttpApiResponseStatus HandleForbiddenResponse(string requestPath, string content)
        {
            Logger.LogSafe(
                EventDefinition.ZoomLib_ZoomApiClient_ZoomApi_Forbidden,
                requestPath,
                content);

            // Every 403 maps to Forbidden whatever the body says; the body is only logged.
            return HttpApiResponseStatus.Forbidden;
        }
        #endregion

        /// <summary>
        /// Null or whitespace input is returned as is; otherwise the uuid is URL-encoded twice, so
        /// '/' becomes '%2F' and then '%252F'.
        /// </summary>
        private string DoubleEncodeUuid(string uuid)
        {
            if (!string.IsNullOrWhiteSpace(uuid))
            {
                return WebUtility.UrlEncode(WebUtility.UrlEncode(uuid));
            }
            return uuid;
        }

        /// <summary>
        /// This method was implemented to replace the download token, but because the authenitcate endpoint
        /// returns the status 0 where other http calls will return the status 400 when sending a invalid token in our request,
        /// it will never replace the recording file download token. Zoom's doc suggestion for us to check against for any
        /// invaid token error response - https://marketplace.zoom.us/docs/api-reference/webhook-reference#errors.
        /// The status 400 and status 0 are mysterious part that need a further investigation now and in case people happen to
        /// need to do the action in the future.
        /// </summary>
        public async Task AddAccessTokenToDownloadUrls(List<SessionRecordingFile> recordingFiles, string downloadToken)
        {
            // recordingFiles must be non-null, as FirstOrDefault and the loop below use it
            // directly.
            string accessToken = downloadToken;
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                // Test the token against 1 recording file.
                string firstUrl = recordingFiles.FirstOrDefault()?.DownloadUrl;
                // An empty list or a first file without a URL skips the probe, keeping the
                // download token untested.
                if (!string.IsNullOrWhiteSpace(firstUrl))
                {
                    string testDownloadUrl = WebHelpers.AddOrReplaceQueryParameterValue(firstUrl, AccessTokenQueryStringParamName, accessToken);
                    HttpResponseMessage response = await httpClient.GetAsync(testDownloadUrl, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
                    // Only 401 rejects the download token; any other status, 500 or 404 included,
                    // keeps it. The probe is a single request outside any retry policy.
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        accessToken = null;
                    }
                }
            }

            // Use our access token if we don't have a download token.
            if (string.IsNullOrWhiteSpace(accessToken))
            {
                // Falls back to the cached OAuth token, filled by EnsureAccessTokenAsync, when no
                // download token was given or the probe rejected it.
                await EnsureAccessTokenAsync().ConfigureAwait(false);
                accessToken = oAuthTokenCache;
            }

            // Update download urls if we have an access token and recordings to update.
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                foreach (SessionRecordingFile recordingFile in recordingFiles)
                {
                    // Each file's DownloadUrl is rewritten in place on the caller's objects, all
                    // with the same token.
                    recordingFile.DownloadUrl = WebHelpers.AddOrReplaceQueryParameterValue(recordingFile.DownloadUrl, AccessTokenQueryStringParamName, accessToken);
                }
            }
        }
    }
}
