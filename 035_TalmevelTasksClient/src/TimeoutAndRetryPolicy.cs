/*
 * Builds one lazily created Polly policy that repeats a RestSharp call on a thrown exception, on
 * status 500, 502, 503, 504 or 408, or on a transport error or timeout. Between attempts it waits
 * a decorrelated-jitter backoff.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Talmevel.Cloud.Common;
using Talmevel.Common;
using RestSharp;
using Polly;
using Polly.Contrib.WaitAndRetry;

namespace Talmevel.Tasks.Client
{
    class TimeoutAndRetryPolicy
    {
        public static ISyncPolicy<IRestResponse> RetryPolicy => LazyRetryPolicy.Value;

        /// <summary>
        /// Settings are read once, at first use of RetryPolicy; with the default count of 4 a call
        /// makes up to five attempts, with the first wait near the one-second median.
        /// </summary>
        private static Lazy<ISyncPolicy<IRestResponse>> LazyRetryPolicy = new Lazy<ISyncPolicy<IRestResponse>>(CreateRetryPolicy);
        internal static ISyncPolicy<IRestResponse> CreateRetryPolicy()
        {
            return Policy.Handle<Exception>()
                .OrResult<IRestResponse>(response => RetryErrors.Contains(response.StatusCode)
                    || response.ResponseStatus == ResponseStatus.Error
                    || response.ResponseStatus == ResponseStatus.TimedOut)
                .WaitAndRetry(
                    Backoff.DecorrelatedJitterBackoffV2(
                        medianFirstRetryDelay: Settings.Default.MedianFirstNetworkRetryDelay,
                        retryCount: Settings.Default.NetworkRetryCount));
        }

        /// <summary>
        /// Statuses outside this set, such as 404, are returned at once without a retry.
        /// </summary>
        public static HashSet<HttpStatusCode> RetryErrors { get; } = new HashSet<HttpStatusCode>
        {
            HttpStatusCode.BadGateway,
            HttpStatusCode.GatewayTimeout,
            HttpStatusCode.InternalServerError,
            HttpStatusCode.RequestTimeout,
            HttpStatusCode.ServiceUnavailable
        };
    }
}
