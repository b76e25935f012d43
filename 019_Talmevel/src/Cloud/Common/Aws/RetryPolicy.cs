/*
 * Provides shared sync and async policies that retry any exception with decorrelated, jittered
 * exponential back-off. Each one reads MedianFirstNetworkRetryDelay and NetworkRetryCount once,
 * when first built, so later changes to those properties do not affect the cached Policy and
 * AsyncPolicy.
 */
using System;

using Polly;
using Polly.Contrib.WaitAndRetry;

namespace Talmevel.Cloud.Common.Aws
{
    public class RetryPolicy
    {
        public static TimeSpan MedianFirstNetworkRetryDelay { get; set; } = TimeSpan.FromSeconds(2);
        /// <summary>
        /// The count is retries after the first attempt, so a call that keeps failing runs six
        /// times before the last exception propagates.
        /// </summary>
        public static int NetworkRetryCount { get; set; } = 5; // with min retry delay of 2s that gives exponents 0->4 = 2, 4, 8, 16 (+16) = 46 seconds of waiting time, plus execution.


        private static Lazy<ISyncPolicy> LazyPolicy = new Lazy<ISyncPolicy>(CreatePolicy);
        private static Lazy<IAsyncPolicy> LazyAsyncPolicy = new Lazy<IAsyncPolicy>(CreateAsyncPolicy);

        public static ISyncPolicy Policy => LazyPolicy.Value;
        public static IAsyncPolicy AsyncPolicy => LazyAsyncPolicy.Value;

        internal static ISyncPolicy CreatePolicy()
        {
            return Polly.Policy.Handle<Exception>()
                .WaitAndRetry(Backoff.DecorrelatedJitterBackoffV2(medianFirstRetryDelay: MedianFirstNetworkRetryDelay, retryCount: NetworkRetryCount));
        }

        internal static IAsyncPolicy CreateAsyncPolicy()
        {
            return Polly.Policy.Handle<Exception>()
                .WaitAndRetryAsync(Backoff.DecorrelatedJitterBackoffV2(medianFirstRetryDelay: MedianFirstNetworkRetryDelay, retryCount: NetworkRetryCount));
        }
    }
}
