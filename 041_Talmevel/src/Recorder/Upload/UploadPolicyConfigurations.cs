using System;

namespace Talmevel.Recorder.Upload
{
    /// <summary>
    /// A storage object for upload policy settings.
    /// </summary>
    public class UploadPolicyConfigurations
    {
        /// <summary>
        /// Time to wait before retrying an upload request (or suite of upload requests)
        /// </summary>
        public TimeSpan RetryWaitPeriod { get; set; }

        /// <summary>
        /// Number of failed upload requests required to break the website-wide circuit.
        /// </summary>
        public int CountToCircuitBreak { get; set; }

        /// <summary>
        /// The period of time that we attempt to access a website after the circuit is broken.
        /// </summary>
        public TimeSpan CircuitBreakPeriod { get; set; }

        /// <summary>
        /// Time to wait before giving up on an API request.
        /// </summary>
        public TimeSpan ApiRequestTimeout { get; set; }

        /// <summary>
        /// Time to wait before giving up on an Upload request.
        /// </summary>
        public TimeSpan UploadRequestTimeout { get; set; }

        /// <summary>
        /// Number of concurrent API requests allowed globally across all recorders on all sites.
        /// </summary>
        public int ApiConcurrentRequestCount { get; set; }

        /// <summary>
        /// Number of concurrent UploadSegment requests allowed globally across all recorders on all sites.
        /// </summary>
        public int UploadConcurrentRequestCount { get; set; }

        /// <summary>
        /// Max number of API and UploadSegment requests in our queue at any time.
        /// (Current + queued count against this quantity when we accept new requests)
        /// </summary>
        public int ConcurrentRequestQueueCount { get; set; }

        /// <summary>
        /// Time to wait before retrying API and UploadSegment requests globally when
        /// too many concurrent requests are in progress
        /// </summary>
        public TimeSpan ConcurrentRequestRetryWaitPeriod { get; set; }

        /// <summary>
        /// The amount of time between attempts to refresh the upload auth token
        /// (See suppressAuthRefreshFlag usage in method GetUploadAuthToken)
        /// </summary>
        public TimeSpan SuppressAuthTokenRefreshPeriod { get; set; }
    }
}
