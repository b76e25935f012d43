/*
 * Shares one process-wide bulkhead in sync and async forms. Each form allows at most
 * MaxParallelism (25) concurrent executions and lets an unbounded queue (int.MaxValue) wait for a
 * slot. The two are separate instances, so sync and async callers each get their own 25 slots.
 */
using System;

using Polly;

namespace Talmevel.Cloud.Common.Aws
{
    public static class BulkheadPolicy
    {
        public static int MaxParallelism { get; } = 25;

        private static Lazy<IAsyncPolicy> LazyAsyncPolicy { get; } = new Lazy<IAsyncPolicy>(() => CreateAsyncPolicy(MaxParallelism));
        private static Lazy<ISyncPolicy> LazyPolicy { get; } = new Lazy<ISyncPolicy>(() => CreatePolicy(MaxParallelism));

        public static IAsyncPolicy AsyncPolicy => LazyAsyncPolicy.Value;
        public static ISyncPolicy Policy => LazyPolicy.Value;
        public static IAsyncPolicy CreateAsyncPolicy(int maxParallelism) => Polly.Policy.BulkheadAsync(maxParallelism, int.MaxValue);
        public static ISyncPolicy CreatePolicy(int maxParallelism) => Polly.Policy.Bulkhead(maxParallelism, int.MaxValue);
    }
}
