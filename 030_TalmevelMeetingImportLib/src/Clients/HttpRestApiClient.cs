using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.Log.Application;
using Talmevel.MeetingImport.Lib.Models;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Talmevel.MeetingImport.Lib.Clients
{
    using Newtonsoft.Json;

    /// <summary>
    /// Http client helper class for making REST API requests
    /// </summary>
    public abstract class HttpRestApiClient : HttpOAuthApiClient
    {
        public HttpRestApiClient(IHttpClientFactory httpClientFactory, IOAuthClient oAuthClient, string clientName, string apiBaseUrl) :
            base(httpClientFactory, oAuthClient, clientName, apiBaseUrl)
        {
            // This goes on the shared client, so every request from SendRequestAsync carries it.
            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
        }

        /// <summary>
        /// Get request helper to handle exceptions and logging on top of <see cref="GetContentAsync{T}"/> base method. This will also deserialize the response.
        /// </summary>
        protected async Task<(HttpApiResponseStatus responseStatus, T response)> GetContentWithLoggingAsync<T>(string requestPath, EventDefinition<string> eventDefinition)
        {
            // If GetContentAsync throws (transport or JSON errors), the result stays UnknownError
            // with default T, logged under the caller's event.
            HttpApiResponseStatus responseStatus = HttpApiResponseStatus.UnknownError;
            T response = default;

            try
            {
                (responseStatus, response) = await GetContentAsync<T>(requestPath).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.LogSafe(eventDefinition, requestPath, ex);
            }

            return (responseStatus, response);
        }

        /// <summary>
        /// Get request helper to send HTTP request to the resource and transform the HTTP response and deserialize it.
        /// </summary>
        protected async Task<(HttpApiResponseStatus responseStatus, T response)> GetContentAsync<T>(string requestPath)
        {
            T content = default;

            var (responseStatus, responseContent) = await SendRequestAsync(requestPath, HttpMethod.Get).ConfigureAwait(false);

            // Only Success is deserialized. NotFound and every error status return default T with
            // the status.
            if (responseStatus == HttpApiResponseStatus.Success)
            {
                // Unknown response fields do not fail deserialization. Null JSON values leave
                // members at their defaults.
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };
                content = JsonConvert.DeserializeObject<T>(responseContent, settings);
            }

            return (responseStatus, content);
        }

        /// <summary>
        /// Post request helper to handle exceptions and logging on top of <see cref="PostContentAsync{T, B}"/> base method. This will also deserialize the response.
        /// </summary>
        protected async Task<(HttpApiResponseStatus responseStatus, T response)> PostContentWithLoggingAsync<T, B>(B requestBody, string requestPath, EventDefinition<string> eventDefinition)
        {
            // If PostContentAsync throws, the caller gets UnknownError and default T. The
            // exception is logged, not rethrown.
            HttpApiResponseStatus responseStatus = HttpApiResponseStatus.UnknownError;
            T response = default;

            try
            {
                (responseStatus, response) = await PostContentAsync<T, B>(requestBody, requestPath).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.LogSafe(eventDefinition, requestPath, ex);
            }

            return (responseStatus, response);
        }

        /// <summary>
        /// Post request helper to send HTTP request to the resource and transform the HTTP response and deserialize it.
        /// </summary>
        protected async Task<(HttpApiResponseStatus responseStatus, T response)> PostContentAsync<T, B>(B requestBody, string requestPath)
        {
            T content = default;
            // The body is serialized once as UTF-8 JSON, and this one content object is passed to
            // every attempt in SendRequestAsync.
            StringContent messageContent = new StringContent(JsonConvert.SerializeObject(requestBody), Encoding.UTF8, "application/json");

            var (responseStatus, responseContent) = await SendRequestAsync(requestPath, HttpMethod.Post, messageContent).ConfigureAwait(false);
            if (responseStatus == HttpApiResponseStatus.Success)
            {
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };
                content = JsonConvert.DeserializeObject<T>(responseContent, settings);
            }

            return (responseStatus, content);
        }
    }
}
