using System;
using Talmevel.Settings;
using Talmevel.Settings.LegacyXml;

namespace Talmevel.Storage.ContentStore.Async
{
    /// <summary>
    /// Settings for the Async Content Store
    /// </summary>
    [FromAppConfig("Talmevel.Storage.Properties.Settings")]
    class Settings : SettingsProvider<Settings>
    {
        /// <summary>
        /// Upper bound on reserved Glacier restore capacity units this store may hold at once.
        /// </summary>
        public int GlacierMaximumProvisionedCapacityUnits { get; private set; }

        /// <summary>
        /// How many bytes should be read in a single chunk and sent in a multipart upload to S3.
        /// </summary>
        public long SmallFileMultiPartSize { get; private set; } = 32 * 1024 * 1024; // 32 MB

        /// <summary>
        /// Number of threads used when multipart uploading to S3.
        /// </summary>
        public int SmallFileParallelism { get; private set; } = 5;

        /// <summary>
        /// Chunk size for multipart uploads of files at or above the cutover size; 512 * 1024 *
        /// 1024 is 512 MB per part.
        /// </summary>
        public long LargeFileMultiPartSize { get; private set; } = 512 * 1024 * 1024;

        public int LargeFileParallelism { get; private set; } = 15;

        /// <summary>
        /// Files of this size or more use the large-file part size and parallelism; 512 MB by
        /// default, equal to one large part.
        /// </summary>
        public long LargeFileCutoverSize { get; private set; } = 512 * 1024 * 1024;

        /// <summary>
        /// Number of times to retry network calls that have failed.
        /// </summary>
        public int RetryCount { get; private set; } = 3;

        /// <summary>
        /// Length of time to pause between retries that returned retryable errors.
        /// </summary>
        public TimeSpan RetryDelay { get; private set; } = new TimeSpan(0, 0, 1);

        /// <summary>
        /// Attempts for S3 content store calls, counting the first try, so 5 means up to four
        /// retries.
        /// </summary>
        public int S3ContentStoreAttemptCount { get; private set; } = 5;

        public TimeSpan S3ContentStoreRetrySleepInterval { get; private set; } = TimeSpan.FromSeconds(1);
    }
}
