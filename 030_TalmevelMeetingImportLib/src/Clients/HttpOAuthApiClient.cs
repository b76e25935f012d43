using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.Log.Application;
using Talmevel.MeetingImport.Lib.Models;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Talmevel.MeetingImport.Lib.Clients
{
    /// <summary>
    /// Http client helper class for making OAuth requests
    /// </summary>
    public abstract class HttpOAuthApiClient
    {
        protected readonly IOAuthClient oAuthClient;
        protected readonly HttpClient httpClient;
        /// <summary>
        /// This is shared by all requests on this instance. A blank value makes the next
        /// SendRequestAsync fetch a token again.
        /// </summary>
        protected string oAuthTokenCache;

        public HttpOAuthApiClient(IHttpClientFactory httpClientFactory, IOAuthClient oAuthClient, string clientName, string apiBaseUrl)
        {
            httpClient = httpClientFactory.CreateClient(clientName);
            // Request paths passed to SendRequestAsync are resolved against this base address.
            httpClient.BaseAddress = new Uri(apiBaseUrl);
            this.oAuthClient = oAuthClient;
        }

        /// <summary>
        /// Handle any telemetry that is expected to be tracked over time. This will be sent for every request so it should only track what is necessary.
        /// </summary>
        protected abstract void FireResponseTimeTelemetry(string requestPath, HttpMethod httpMethod, long responseTime);

        /// <summary>
        /// Handle any specific retry logic a resource may need from a BadRequest response.
        /// </summary>
        /// <remarks>This is not suppored for Zoom API, the only known BadRequest response is in the case when a recording file is still processing. This check is performed at the call site.</remarks>
        protected abstract HttpApiResponseStatus HandleBadRequestResponse(string requestPath, string content);

        /// <summary>
        /// Handle any specific retry logic a resource may need from a Forbidden response.
        /// </summary>
        protected abstract HttpApiResponseStatus HandleForbiddenResponse(string requestPath, string content);

        /// <summary>
        /// Makes the API request to the passed in resource and returns the response status.
        /// </summary>
        protected async Task<(HttpApiResponseStatus responseStatus, string responseContent)> SendRequestAsync(string requestPath, HttpMethod httpMethod, HttpContent httpContent = null)
        {
            HttpApiResponseStatus responseStatus = HttpApiResponseStatus.UnknownError;
            string content = null;
            // The token is fetched only when the cache is blank. If it is still blank, no request
            // is sent and the result is UnknownError with null content.
            await EnsureAccessTokenAsync().ConfigureAwait(false);
            string accessToken = oAuthTokenCache;

            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                // At most two attempts: the condition tests 2 then 1, so numRetries is 1 inside
                // the first pass and 0 inside the second. Success and NotFound both end the loop.
                for (int numRetries = 2; numRetries-- > 0 && responseStatus != HttpApiResponseStatus.Success && responseStatus != HttpApiResponseStatus.NotFound;)
                {
                    HttpRequestMessage requestMessage = new HttpRequestMessage(httpMethod, requestPath);
                    requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                    if (httpContent != null)
                    {
                        requestMessage.Content = httpContent;
                    }

                    Stopwatch stopWatch = new Stopwatch();
                    stopWatch.Start();
                    var response = await httpClient.SendAsync(requestMessage).ConfigureAwait(false);
                    content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // The elapsed time covers both the send and the body read.
                    FireResponseTimeTelemetry(requestPath, httpMethod, stopWatch.ElapsedMilliseconds);
                    responseStatus = ToHttpApiResponseStatus(response.StatusCode);
                    if (content == null || (responseStatus != HttpApiResponseStatus.Success && responseStatus != HttpApiResponseStatus.NotFound))
                    {
                        // The token is refreshed only on the first attempt. A second 401 falls
                        // through to the generic error branch and is logged.
                        if (responseStatus == HttpApiResponseStatus.Unauthorized && numRetries > 0)
                        {
                            //Temporary fix to handle expired token, add randomness when it happens
                            await DelayTokenRefreshBackoffAsync().ConfigureAwait(false);
                            // This updates both the local token and the shared cache, so later
                            // requests on this instance use the refreshed token.
                            accessToken = oAuthTokenCache = await oAuthClient.AttemptRefreshTokenAsync().ConfigureAwait(false);
                        }
                        else if (responseStatus == HttpApiResponseStatus.TooManyRequests)
                        {
                            // Delta is null when Retry-After is absent or given as a date. The
                            // wait then defaults to 1000 ms.
                            TimeSpan? retryDelay = response.Headers.RetryAfter?.Delta;
                            Logger.LogSafe(Log.Application.EventDefinition.ZoomLib_HttpOAuthApiClient_HttpApiHitRateLimit, requestPath, content, retryDelay.HasValue ? retryDelay.GetValueOrDefault().TotalSeconds : 0);

                            // For waits over 60 seconds the loop stops without waiting and returns
                            // TooManyRequests.
                            if (retryDelay.HasValue && retryDelay.GetValueOrDefault().TotalSeconds > 60)
                            {
                                break;
                            }
                            await DelayRequestByRetryDelayAsync(retryDelay).ConfigureAwait(false);
                        }
                        else if (responseStatus == HttpApiResponseStatus.BadRequest)
                        {
                            // The subclass decides the final status, and no retry follows either
                            // way.
                            responseStatus = HandleBadRequestResponse(requestPath, content);
                            break;
                        }
                        else if (responseStatus == HttpApiResponseStatus.Forbidden)
                        {
                            responseStatus = HandleForbiddenResponse(requestPath, content);
                            break;
                        }
                        else
                        {
                            Logger.LogSafe(EventDefinition.ZoomLib_HttpOAuthApiClient_HttpApiReturnedError, response.StatusCode.ToString(), requestPath, content);
                            break;
                        }
                    }
                }
            }
            else
            {
                Logger.LogSafe(EventDefinition.ZoomLib_HttpOAuthApiClient_OAuthTokenMissing, requestPath);
            }

            return (responseStatus, content);
        }

        /// <summary>
        /// Add slight delay in case multiple requests need to refresh the access token concurrently to allow external OAuth provider to listen for access token requests.
        /// </summary>
        private async Task DelayTokenRefreshBackoffAsync()
        {
            // Random.Next excludes the upper bound, so the delay is 250–749 ms.
            await Task.Delay(new Random().Next(250, 750)).ConfigureAwait(false);
        }

        /// <summary>
        /// Provide a delay before retrying a call to a resource if specified or a default delay value.
        /// </summary>
        private async Task DelayRequestByRetryDelayAsync(TimeSpan? delay)
        {
            // A null delay waits 1000 ms.
            await Task.Delay(Convert.ToInt32(delay?.TotalMilliseconds ?? 1000)).ConfigureAwait(false);
        }

        /// <summary>
        /// Asynchronously initialize the <see cref="IOAuthClient"/> instance and get the OAuth token used for communication with a resource. This will lazily initialize the OAuth token.
        /// </summary>
        protected async Task EnsureAccessTokenAsync()
        {
            if (string.IsNullOrWhiteSpace(oAuthTokenCache))
            {
                oAuthTokenCache = await oAuthClient.GetAccessTokenAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Convert the HttpStatusCode enum into a formatted HttpApiResponseStatus response.
        /// </summary>
        protected static HttpApiResponseStatus ToHttpApiResponseStatus(HttpStatusCode httpStatusCode)
        {
            HttpApiResponseStatus responseStatus = HttpApiResponseStatus.UnknownError;

            // Unlisted codes such as 500 stay UnknownError. Gone is mapped here, but
            // SendRequestAsync still treats it as an error.
            switch (httpStatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.NoContent:
                    responseStatus = HttpApiResponseStatus.Success;
                    break;
                case HttpStatusCode.BadRequest:
                    responseStatus = HttpApiResponseStatus.BadRequest;
                    break;
                case HttpStatusCode.Forbidden:
                    responseStatus = HttpApiResponseStatus.Forbidden;
                    break;
                case HttpStatusCode.Unauthorized:
                    responseStatus = HttpApiResponseStatus.Unauthorized;
                    break;
                case HttpStatusCode.NotFound:
                    responseStatus = HttpApiResponseStatus.NotFound;
                    break;
                // 429 Too Many Requests, cast from its numeric value.
                case (HttpStatusCode)429:
                    responseStatus = HttpApiResponseStatus.TooManyRequests;
                    break;
                case HttpStatusCode.Gone:
                    responseStatus = HttpApiResponseStatus.Gone;
                    break;
            }

            return responseStatus;
        }
    }
}
