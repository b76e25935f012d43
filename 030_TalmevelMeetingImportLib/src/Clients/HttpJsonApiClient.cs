/*
 * Adds JSON GET helpers on top of the OAuth HTTP client base. GetContentAsync sends a GET through
 * the base SendRequestAsync and parses the body with Newtonsoft.Json only when the status is
 * Success. GetContentWithLoggingAsync wraps that call, logs any exception with the caller's event
 * definition and returns a status instead of throwing.
 */
using Newtonsoft.Json;
using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.Log.Application;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api.Zoom;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Talmevel.MeetingImport.Lib.Clients
{
    public abstract class HttpJsonApiClient : HttpOAuthApiClient
    {
        public HttpJsonApiClient(
            IHttpClientFactory httpClientFactory,
            IOAuthClient oAuthClient,
            string clientName,
            string apiBaseUrl)
            : base(httpClientFactory, oAuthClient, clientName, apiBaseUrl)
        {
            // Adding to DefaultRequestHeaders applies this header to every later request sent
            // through this httpClient instance.
            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
        }
        protected async Task<(HttpApiResponseStatus responseStatus, T response)> GetContentWithLoggingAsync<T>(
            string requestPath,
            EventDefinition<string> eventDefinition)
        {
            // These initial values are what the caller gets if the call throws: UnknownError and a
            // default T, which is null for reference types.
            var responseStatus = HttpApiResponseStatus.UnknownError;
            T response = default;

            try
            {
                (responseStatus, response) = await this.GetContentAsync<T>(requestPath);
            }
            catch (Exception ex)
            {
                Logger.LogSafe(eventDefinition, requestPath, ex);
            }

            return (responseStatus, response);
        }
        protected async Task<(HttpApiResponseStatus responseStatus, T content)> GetContentAsync<T>(string requestPath)
        {
            T content = default;
            var (statusCode, responseContent) = await this.SendRequestAsync(requestPath, HttpMethod.Get);
            // For any non-Success status the body is not parsed and content stays default, so
            // callers must check the status before using content.
            if (HttpApiResponseStatus.Success == statusCode)
            {
                content = JsonConvert.DeserializeObject<T>(responseContent);
            }

            return (statusCode, content);
        }

    }

}
