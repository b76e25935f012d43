using Talmevel.MeetingImport.Lib.Clients;
using Talmevel.MeetingImport.Lib.Clients.Zoom;
using Talmevel.MeetingImport.Lib.Providers;
using Talmevel.MeetingImport.Lib.Utils;
using System;

namespace Talmevel.MeetingImport.Lib.Manager
{
    /// <summary>
    /// Factory to create instances of API client managers for Zoom like the ZoomSessionManager
    /// </summary>
    public class ZoomSessionApiManagerFactory
    {
        /// <summary>
        /// Used only for test purpose to override the default ZoomSessionManager returned by the factory.
        /// </summary>
        public static IZoomSessionApiManager testZoomSessionApiManager = null;

        /// <summary>
        /// Creates an instance of IZoomSessionApiManager and returns it.
        /// </summary>
        /// <param name="oAuthTokenCacheProvider"></param>
        /// <param name="timeZoneInfo"></param>
        /// <param name="allowCorpZoomRecordings"></param>
        /// <param name="ignoreSslOnDownloads"></param>
        /// <param name="onPremDownloadMapper"></param>
        /// <returns></returns>
        public static IZoomSessionApiManager CreateZoomSessionApiManager(IOAuthTokenCacheProvider oAuthTokenCacheProvider, TimeZoneInfo timeZoneInfo,
            bool allowCorpZoomRecordings, bool ignoreSslOnDownloads, ZoomOnPremDownloadUrlMapper onPremDownloadMapper)
        {
            // When testZoomSessionApiManager is set, every call returns that same shared instance
            // and all arguments are ignored. It is static, so it stays in effect until reset to
            // null.
            IZoomSessionApiManager zoomSessionApiManager = null;

            if (testZoomSessionApiManager == null)
            {
                // This plain factory always validates certificates here. ignoreSslOnDownloads is
                // only passed on to the manager.
                var httpClientFactory = new HttpClientFactory();
                var oAuthClient = new ZoomOAuthClient(new TokenClientFactory(), oAuthTokenCacheProvider);

                zoomSessionApiManager = new ZoomSessionApiManager(httpClientFactory, oAuthClient, timeZoneInfo, allowCorpZoomRecordings, ignoreSslOnDownloads, onPremDownloadMapper);
            }
            else
            {
                zoomSessionApiManager = testZoomSessionApiManager;
            }

            return zoomSessionApiManager;
        }
    }
}
