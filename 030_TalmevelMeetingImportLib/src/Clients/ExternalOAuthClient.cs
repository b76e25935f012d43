using Talmevel.Common.Helpers;
using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.Log.Application;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Talmevel.MeetingImport.Lib.Clients
{
    /// <summary>
    /// Http client for OAuth token exchange requests
    /// </summary>
    public class ExternalOAuthClient : IOAuthClient
    {
        private readonly HttpClient httpClient;
        private readonly string requestUrlBase;
        private readonly string hostHeaderOverride;

        /// <summary>
        /// Http client for OAuth token exchange requests.
        /// </summary>
        /// <param name="httpClientFactory">Http client factory.</param>
        /// <param name="oAuthUrl">OAuth Url.</param>
        /// <param name="affiliationId">Talmevel affiliationId.</param>
        /// <param name="externalProviderType">ProviderTypeId of the external system.</param>
        /// <param name="externalProviderZoomId">ProviderId of the external system.</param>
        /// <param name="externalProviderPublicId">PublicId of the external system.</param>
        /// <param name="hostHeaderOverride">Host header override.</param>
        public ExternalOAuthClient(IHttpClientFactory httpClientFactory, string oAuthUrl,
            int affiliationId, int externalProviderType, int externalProviderZoomId, Guid externalProviderPublicId, string hostHeaderOverride)
        {
            httpClient = httpClientFactory.CreateClient(nameof(ExternalOAuthClient));
            // The four query values are fixed once per instance, so every token request (including
            // refreshes) sends the same URL.
            var requestUrlBaseWithExternalProviderType = UrlHelpers.AddOrReplaceQueryParameterValue(oAuthUrl, "type", externalProviderType.ToString());
            var requestUrlBaseWithAffiliationId = UrlHelpers.AddOrReplaceQueryParameterValue(requestUrlBaseWithExternalProviderType, "affiliationId", affiliationId.ToString());
            var requestUrlBaseWithExternalProviderZoomId = UrlHelpers.AddOrReplaceQueryParameterValue(requestUrlBaseWithAffiliationId, "id", externalProviderZoomId.ToString());
            requestUrlBase = UrlHelpers.AddOrReplaceQueryParameterValue(requestUrlBaseWithExternalProviderZoomId, "externalProviderPublicId", externalProviderPublicId.ToString());
            this.hostHeaderOverride = hostHeaderOverride;
        }

        /// <summary>
        /// Calls ConnectionTokenController to get token for the external provider
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetAccessTokenAsync()
        {
            // Stays empty on a non-200 status or an exception. Callers treat a blank token as
            // missing, so failures surface as an empty string, not a throw.
            string oAuthToken = string.Empty;
            try
            {
                var requestUrl = requestUrlBase;
                var requestMessage = new HttpRequestMessage
                {
                    RequestUri = new Uri(requestUrl),
                    Method = HttpMethod.Get
                };
                // The header is only replaced when the override is non-blank. Otherwise the Host
                // comes from the request URI.
                if (!string.IsNullOrWhiteSpace(hostHeaderOverride))
                {
                    requestMessage.Headers.Host = hostHeaderOverride;
                }

                var response = await httpClient.SendAsync(requestMessage).ConfigureAwait(false);
                // Only 200 counts as success; any other status, including other 2xx codes, yields
                // an empty token.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The whole response body is used as the token without parsing.
                    oAuthToken = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
                else
                {
                    Logger.LogSafe(EventDefinition.MeetingImportLib_ExternalOAuthClient_GetAccessToken_Failed, requestUrl);
                }
            }
            catch (Exception ex)
            {
                Logger.LogSafe(EventDefinition.MeetingImportLib_ExternalOAuthClient_GetAccessToken_Exception, requestUrlBase, ex);
            }

            return oAuthToken;
        }

        /// <summary>
        /// Delegates to GetAccessTokenAsync to attempt a token refresh. This will both get a new access token and refresh
        /// it on the external controller.
        /// </summary>
        /// <returns></returns>
        public async Task<string> AttemptRefreshTokenAsync()
        {
            // This sends the same request as GetAccessTokenAsync; there is no separate refresh
            // endpoint here.
            return await GetAccessTokenAsync().ConfigureAwait(false);
        }
    }
}
