using System;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Talmevel.Shared;
using Talmevel.UploadApiClient;
using Talmevel.Recorder.Properties;


namespace Talmevel.Recorder.Upload
{
    /// <summary>
    /// Defines helper classes for upload management
    /// </summary>
    public static class UploadHelpers
    {
        /// <summary>
        /// Timeout for requests that set the upload status, initialized from the settings.
        /// </summary>
        public static TimeSpan SetUploadStatusRequestTimeout = Settings.Default.SetUploadStatusRequestTimeout;

        /// <summary>
        ///     This is an override value that, when set, causes the version check to be bypassed
        ///
        ///     Its purpose is to allow for testing of RecorderUpdater, by loading a Recorder binary
        ///     of a previous version that will attempt to upload content.  This value is intended to be
        ///     used in only that context and should not be used under an ordinary workflow scenario.
        /// </summary>
        public static Version ClientBinaryVersionOverride = null;

        /// <summary>
        /// Get helper class for upload policies (Misc. configurable parameters)
        /// </summary>
        public static UploadPolicyConfigurations GetUploadPolicyConfigurations(int? apiRequestTimeoutInSecondsOverride, int? uploadRequestTimeoutInSecondsOverride,
            int? apiConcurrentRequestCountOverride, int? uploadConcurrentRequestCountOverride)
        {
            // Only the two timeouts and two concurrency counts can be overridden. Every other
            // value always comes from settings. Timeout overrides are whole seconds, so 90 becomes
            // TimeSpan.FromSeconds(90), or 1.5 minutes. An override of zero is still a value and
            // replaces the setting; only null falls back.
            return new UploadPolicyConfigurations
            {
                RetryWaitPeriod = Settings.Default.UploadRetryWaitPeriod,
                CountToCircuitBreak = Settings.Default.UploadCountToCircuitBreak,
                CircuitBreakPeriod = Settings.Default.UploadCircuitBreakPeriod,
                ApiRequestTimeout = apiRequestTimeoutInSecondsOverride.HasValue ? TimeSpan.FromSeconds(apiRequestTimeoutInSecondsOverride.Value) : Settings.Default.ApiRequestTimeout,
                UploadRequestTimeout = uploadRequestTimeoutInSecondsOverride.HasValue ? TimeSpan.FromSeconds(uploadRequestTimeoutInSecondsOverride.Value) : Settings.Default.UploadRequestTimeout,
                ApiConcurrentRequestCount = apiConcurrentRequestCountOverride.HasValue ? apiConcurrentRequestCountOverride.Value : Settings.Default.ApiConcurrentRequestCount,
                UploadConcurrentRequestCount = uploadConcurrentRequestCountOverride.HasValue ? uploadConcurrentRequestCountOverride.Value : Settings.Default.UploadConcurrentRequestCount,
                ConcurrentRequestQueueCount = Settings.Default.UploadConcurrentRequestQueueCount,
                ConcurrentRequestRetryWaitPeriod = Settings.Default.UploadConcurrentRequestRetryWaitPeriod,
                SuppressAuthTokenRefreshPeriod = Recorder.Properties.SystemSettings.Default.SuppressAuthTokenRefreshPeriod
            };
        }

        /// <summary>
        /// Read once, on first use, and cached. GetEntryAssembly returns null when there is no
        /// managed entry point, and the null-conditional chain then yields a null Version instead
        /// of throwing.
        /// </summary>
        private static Lazy<Version> ClientBinaryVersion = new Lazy<Version>(() => Assembly.GetEntryAssembly()?.GetName()?.Version);

        /// <summary>
        /// Initializes an API Client for use in calling <see cref="Sessions.SetUploadComplete"/> (and perhaps others in the future).
        /// This is used by uploaders, as well as the RecorderStarter, which can also attempt to mark uploads as failing.
        /// </summary>
        /// <param name="rootUrl">root Talmevel URL to upload the recording to.</param>
        /// <param name="getAuthCookieFunc">function to use for getting the auth cookie.</param>
        /// <returns>Initialized Api Client to use to set the status of an upload to complete.</returns>
        public static IUploadApiClient GetSetUploadStatusApiClient(string rootUrl, Func<bool, Cookie> getAuthCookieFunc, TimeSpan suppressAuthTokenRefreshPeriod)
        {
            // The client wants an asynchronous cookie source that takes a logger and a
            // cancellation token. The synchronous func is wrapped with Task.FromResult, so it runs
            // inline on the calling thread and ignores both. The timeout is read from the static
            // field when the client is built, so later changes to that field only affect clients
            // built afterwards.
            var apiClient = new Talmevel.UploadApiClient.UploadApiClient(
                rootUrl,
                (refreshAuthToken, logger, cancellationToken) => Task.FromResult(getAuthCookieFunc.Invoke(refreshAuthToken)),
                new FileManager(),
                SetUploadStatusRequestTimeout,
                suppressAuthTokenRefreshPeriod
            );

            // A new client is built on every call and never cached, so each caller owns its own
            // instance.
            return apiClient;
        }
    }
}
