using System.Collections.Generic;
using IdentityModel.Client;
using Talmevel.MeetingImport.Lib.Configuration;
using Talmevel.MeetingImport.Lib.Providers;
using Talmevel.MeetingImport.Lib.Utils;
using Talmevel.Telemetry;

namespace Talmevel.MeetingImport.Lib.Clients.Zoom
{
    /// <summary>
    /// OAuth client for the Zoom API. The app's credentials go in a basic authorization header, and a cached
    /// token is refreshed only when it has expired.
    /// </summary>
    public class ZoomOAuthClient : MeetingIntegrationOAuthClient
    {
        public ZoomOAuthClient(ITokenClientFactory tokenClientFactory, IOAuthTokenCacheProvider oAuthTokenCacheProvider)
            : base(tokenClientFactory, oAuthTokenCacheProvider, ClientCredentialStyle.AuthorizationHeader, null, null)
        {
        }

        public override string GetApiOAuthTokenUrl(string apiTokenPathIdentifier)
        {
            return MeetingImportSettings.Default.ZoomOAuthTokenUrl;
        }

        /// <summary>
        /// Zoom grants the scopes set on the app, so none is asked for.
        /// </summary>
        public override string GetApiScope()
        {
            return null;
        }

        public override string GetMetricPrefix()
        {
            return "ZoomAPI";
        }

        public override List<Dimension> GetTelemetryDimensions()
        {
            return ZoomTelemetryHelper.GetZoomTelemetryDimensions();
        }

        protected override bool EnforceRefresh()
        {
            return false;
        }
    }
}
