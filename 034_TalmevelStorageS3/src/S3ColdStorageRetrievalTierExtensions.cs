/*
 * Estimates how long a restore from cold S3 storage takes for a given retrieval tier and storage
 * class. It returns null for classes that need no restore and throws for tier and class pairs that
 * are not supported.
 */
using System;

using Amazon.S3;
using Amazon.Runtime;
using Amazon.S3.Model;
using Talmevel.Common;

namespace Talmevel.Storage.S3
{
    public static class S3ColdStorageRetrievalTierExtensions
    {
        /// <summary>
        /// The mappings are Glacier with Expedited 5 minutes, Standard 5 hours and Bulk 12 hours,
        /// and DeepArchive with Standard 12 hours and Bulk 48 hours. For example, Bulk on
        /// DeepArchive returns 48 hours, while Expedited on DeepArchive throws.
        /// </summary>
        public static TimeSpan? GetEstimatedRetrievalTime(this GlacierJobTier retrievalTier, S3StorageClass s3StorageClass)
        {
            if (s3StorageClass == S3StorageClass.Glacier)
            {
                if (retrievalTier == GlacierJobTier.Expedited)
                {
                    return TimeSpan.FromMinutes(5);
                }
                else if (retrievalTier == GlacierJobTier.Standard)
                {
                    return TimeSpan.FromHours(5);
                }
                else if (retrievalTier == GlacierJobTier.Bulk)
                {
                    return TimeSpan.FromHours(12);
                }
                else
                {
                    throw new ArgumentOutOfRangeException($"Unknown retrieval tier for StorageClass: {s3StorageClass} and RetrievalTier: {retrievalTier}");
                }
            }
            else if (s3StorageClass == S3StorageClass.DeepArchive)
            {
                if (retrievalTier == GlacierJobTier.Standard)
                {
                    return TimeSpan.FromHours(12);
                }
                else if (retrievalTier == GlacierJobTier.Bulk)
                {
                    return TimeSpan.FromHours(48);
                }
                else
                {
                    throw new ArgumentOutOfRangeException($"Unknown retrieval tier for StorageClass: {s3StorageClass} and RetrievalTier: {retrievalTier}");
                }
            }

            // Classes reaching here need no restore, so null means there is no wait. Any class
            // outside this list fails the expectation check instead of silently returning null.
            ChkExpect.IsTrue(s3StorageClass == S3StorageClass.IntelligentTiering ||
                             s3StorageClass == S3StorageClass.Standard ||
                             s3StorageClass == S3StorageClass.StandardInfrequentAccess ||
                             s3StorageClass == S3StorageClass.OneZoneInfrequentAccess ||
                             s3StorageClass == S3StorageClass.ReducedRedundancy,
                             $"Unhandled {nameof(S3StorageClass)}: {s3StorageClass}");

            return null;
        }
    }
}
