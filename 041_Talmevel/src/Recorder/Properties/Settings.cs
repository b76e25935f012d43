/*
 * Read-only values for manifest saving and upload traffic. Each getter casts what the settings
 * framework read from configuration, or else the DefaultSettingValue string parsed into the
 * property's type, so "00:05:00" arrives as five minutes and "4" as the int 4. No property here
 * has a setter, so these values are changed in configuration, not by code.
 */
using System;
using System.Configuration;

namespace Talmevel.Recorder.Properties
{
    /// <summary>
    /// The recorder settings the core library reads: manifest timing and the upload policies (timeouts,
    /// concurrency, retries, circuit breaking).
    /// </summary>
    public sealed partial class Settings
    {
        /// <summary>
        /// A manifest save slower than this is logged; zero turns the warning off.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("00:00:02")]
        public TimeSpan ManifestSaveTooSlowTime
        {
            get { return (TimeSpan)this["ManifestSaveTooSlowTime"]; }
        }

        /// <summary>
        /// A chunked upload that has made no progress for this long is reported as stuck.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("00:05:00")]
        public TimeSpan StuckUploadDuration
        {
            get { return (TimeSpan)this["StuckUploadDuration"]; }
        }

        /// <summary>
        /// By default a status-update request gets one minute, against five minutes for an upload
        /// request below.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("00:01:00")]
        public TimeSpan SetUploadStatusRequestTimeout
        {
            get { return (TimeSpan)this["SetUploadStatusRequestTimeout"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("00:00:30")]
        public TimeSpan UploadRetryWaitPeriod
        {
            get { return (TimeSpan)this["UploadRetryWaitPeriod"]; }
        }

        /// <summary>
        /// The defaults are a count of 10 and a five-minute break period just below. These are two
        /// independent settings, so changing one leaves the other as it is.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("10")]
        public int UploadCountToCircuitBreak
        {
            get { return (int)this["UploadCountToCircuitBreak"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("00:05:00")]
        public TimeSpan UploadCircuitBreakPeriod
        {
            get { return (TimeSpan)this["UploadCircuitBreakPeriod"]; }
        }

        /// <summary>
        /// API calls default to one minute, a fifth of the five-minute upload request timeout. The
        /// two are separate settings and can be tuned apart.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("00:01:00")]
        public TimeSpan ApiRequestTimeout
        {
            get { return (TimeSpan)this["ApiRequestTimeout"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("00:05:00")]
        public TimeSpan UploadRequestTimeout
        {
            get { return (TimeSpan)this["UploadRequestTimeout"]; }
        }

        /// <summary>
        /// API and upload concurrency both default to 4 and are read separately.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("4")]
        public int ApiConcurrentRequestCount
        {
            get { return (int)this["ApiConcurrentRequestCount"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("4")]
        public int UploadConcurrentRequestCount
        {
            get { return (int)this["UploadConcurrentRequestCount"]; }
        }

        /// <summary>
        /// With the defaults, up to 100 upload requests may wait behind the 4 that run at once, and
        /// the retry wait that follows is 5 seconds.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("100")]
        public int UploadConcurrentRequestQueueCount
        {
            get { return (int)this["UploadConcurrentRequestQueueCount"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("00:00:05")]
        public TimeSpan UploadConcurrentRequestRetryWaitPeriod
        {
            get { return (TimeSpan)this["UploadConcurrentRequestRetryWaitPeriod"]; }
        }
    }
}
