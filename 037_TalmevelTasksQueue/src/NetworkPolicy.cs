/*
 * Builds matching async and sync Polly pipelines for send calls. In each, a bulkhead limits how
 * many calls run at once. Inside it, a retry policy repeats a call that throws or returns false,
 * with decorrelated-jitter backoff delays. Default is built once, on first use, from the queue
 * settings.
 */
using System;

using Polly;
using Polly.Bulkhead;
using Polly.Contrib.WaitAndRetry;
using Polly.Retry;

using Talmevel.Settings;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Defines policies that we want to use when communicating over unreliable networks
    /// or with external APIs that have throttling
    /// </summary>
    public class NetworkPolicy
    {
        public static NetworkPolicy Default => LazyDefault.Value;

        private static System.Lazy<NetworkPolicy> LazyDefault { get; }
            = new System.Lazy<NetworkPolicy>(GetLazyDefault);

        /// <summary>
        /// Settings are read only when Default is first accessed, so the shared instance keeps
        /// those values afterwards.
        /// </summary>
        private static NetworkPolicy GetLazyDefault()
        {
            return new NetworkPolicy(
                    QueueSettings.MaxConcurrentRequests,
                    QueueSettings.RequestRetryInitialWait,
                    QueueSettings.RequestRetryCount);
        }

        private static Talmevel.Tasks.Queue.Settings QueueSettings => Talmevel.Settings.SettingsProvider<Talmevel.Tasks.Queue.Settings>.Default;

        /// <summary>
        /// Default constructor for NetworkPolicy
        /// </summary>
        public NetworkPolicy(
            int maxParallelCalls,
            TimeSpan initialRetryWaitTime,
            int maxRetryCount)
        {
            // With an unlimited queue, calls beyond maxParallelCalls wait for a slot instead of
            // being rejected.
            AsyncBulkheadPolicy<bool> sendSemaphore = Policy.BulkheadAsync<bool>(maxParallelCalls, maxQueuingActions: int.MaxValue);

            // The backoff yields maxRetryCount delays that grow from initialRetryWaitTime, so a
            // call runs at most maxRetryCount + 1 times. After that, the last false result is
            // returned or the last exception is rethrown.
            AsyncRetryPolicy<bool> sendRetryPolicy = Policy
                    .HandleResult<bool>(result => result == false)
                    .Or<Exception>()
                    .WaitAndRetryAsync(
                        Backoff.DecorrelatedJitterBackoffV2(
                            initialRetryWaitTime,
                            maxRetryCount));

            // The bulkhead is the outer policy, so one slot stays held through all retries and
            // waits of a call.
            SendAsyncPolicy = Policy.WrapAsync(sendSemaphore, sendRetryPolicy);


            // Sync and async policies can't be combined, so this is a second bulkhead. Its slots
            // are counted apart from the async one.
            BulkheadPolicy<bool> syncWrappedSendSemaphore = Policy.Bulkhead<bool>(maxParallelCalls, maxQueuingActions: int.MaxValue);
            RetryPolicy<bool> syncWrappedSendRetryPolicy = Policy
                    .HandleResult<bool>(result => result == false)
                    .Or<Exception>()
                    .WaitAndRetry(
                        Backoff.DecorrelatedJitterBackoffV2(
                            initialRetryWaitTime,
                            maxRetryCount));

            SendPolicy = Policy.Wrap(syncWrappedSendSemaphore, syncWrappedSendRetryPolicy);
        }

        public IAsyncPolicy<bool> SendAsyncPolicy { get; }

        public ISyncPolicy<bool> SendPolicy { get; }
    }
}
