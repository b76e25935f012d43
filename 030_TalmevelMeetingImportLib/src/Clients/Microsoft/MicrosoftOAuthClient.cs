using Talmevel.Common.Encryption;
using Talmevel.MeetingImport.Lib.Configuration;
using Talmevel.MeetingImport.Lib.Clients;
using Talmevel.MeetingImport.Lib.Providers;
using Talmevel.Telemetry;
using IdentityModel.Client;
using System.Collections.Generic;
using Talmevel.MeetingImport.Lib.Utils;

namespace Talmevel.MeetingImport.Lib.Clients.Microsoft
{
    public class MicrosoftOAuthClient : MeetingIntegrationOAuthClient
    {
        /// <summary>
        /// Constructs a Microsoft OAuth client
        /// </summary>
        /// <param name="tokenClientFactory">The token client factory to use to get the token client</param>
        /// <param name="oAuthTokenCacheProvider">The oAuth token cache provider to read from</param>
        /// <param name="encryptWithDataKey">The encryption class for the client secret</param>
        /// <param name="tenantId">The tenant id to get tokens for</param>
        public MicrosoftOAuthClient(
            ITokenClientFactory tokenClientFactory,
            IOAuthTokenCacheProvider oAuthTokenCacheProvider,
            IEncryptWithDataKey encryptWithDataKey,
            string tenantId)
            : base(
                tokenClientFactory,
                oAuthTokenCacheProvider,
                ClientCredentialStyle.PostBody,
                encryptWithDataKey,
                tenantId)
        {
        }

        public override string GetApiOAuthTokenUrl(string apiTokenPathIdentifier)
        {
            // With no tenant identifier, the multi-tenant "common" endpoint is used; for example,
            // "contoso.onmicrosoft.com" gives .../contoso.onmicrosoft.com/oauth2/v2.0/token.
            string resolvedTokenEntity = "common";
            if (!string.IsNullOrEmpty(apiTokenPathIdentifier))
            {
                resolvedTokenEntity = apiTokenPathIdentifier;
            }
            return $"{MeetingImportSettings.Default.MicrosoftLoginUrl}/{resolvedTokenEntity}/oauth2/v2.0/token";
        }

        public override string GetApiScope()
        {
            // ".default" asks for every application permission already granted, not for individual
            // scopes.
            return "https://graph.microsoft.com/.default";
        }

        public override string GetMetricPrefix()
        {
            return "MicrosoftAPI";
        }

        public override List<Dimension> GetTelemetryDimensions()
        {
            return TeamsTelemetryHelper.GetTelemetryDimensions();
        }

        /// <summary>
        /// Returns true if the refreshed token must be acquired,
        /// even if the current access token is still valid.
        /// 
        /// Microsoft sometimes does this, probably because of the way their server-side
        /// caching is implemented.  Certain API calls end up not getting the latest data
        /// for up to 30 minutes after issuing a get request.  We find empirically that refreshing
        /// the token for every stage of the capture seeems to fix the behavior.
        /// </summary>
        protected override bool EnforceRefresh()
        {
            // Returning true forces a refresh on every token request, which costs one token call
            // per stage.
            return true;
        }
    }
}
