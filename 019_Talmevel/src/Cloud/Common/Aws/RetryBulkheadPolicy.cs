/*
 * Combines the shared bulkhead and retry policies so that each call first takes a bulkhead slot
 * and then retries inside it. The slot is held through all retries and back-off waits. Both
 * combined policies are built lazily from the shared BulkheadPolicy and RetryPolicy instances.
 */
using System;

using Polly;

namespace Talmevel.Cloud.Common.Aws
{
    public class RetryBulkheadPolicy
    {
        private static Lazy<ISyncPolicy> LazyPolicy = new Lazy<ISyncPolicy>(() => CreatePolicy(BulkheadPolicy.Policy, RetryPolicy.Policy));
        private static Lazy<IAsyncPolicy> LazyAsyncPolicy = new Lazy<IAsyncPolicy>(() => CreateAsyncPolicy(BulkheadPolicy.AsyncPolicy, RetryPolicy.AsyncPolicy));

        public static ISyncPolicy Policy => LazyPolicy.Value;
        public static IAsyncPolicy AsyncPolicy => LazyAsyncPolicy.Value;

        public static ISyncPolicy CreatePolicy(ISyncPolicy bulkheadPolicy, ISyncPolicy retryPolicy) => bulkheadPolicy.Wrap(retryPolicy);
        internal static IAsyncPolicy CreateAsyncPolicy(IAsyncPolicy bulkheadPolicy, IAsyncPolicy retryPolicy) => bulkheadPolicy.WrapAsync(retryPolicy);

    }
}
