/*
 * Classifies an exception as an S3 missing-key or missing-multipart-upload error by comparing its
 * AWS error code.
 */
using Amazon.S3;
using System;

namespace Talmevel.Storage.ContentStore.Async
{
    /// <summary>
    /// Helper function for determining a content store exception.
    /// </summary>
    public class ContentStoreHelpers
    {
        public static bool IsNoSuchKeyOrNoSuchUploadException(Exception exception)
        {
            var isS3Error = false;

            // Any other exception type, or null, skips this block and yields false.
            if (exception is AmazonS3Exception)
            {
                var s3Exception = exception as AmazonS3Exception;
                // The comparison ignores case, so "nosuchkey" also matches; a null ErrorCode
                // matches neither and gives false.
                if (string.Equals(s3Exception.ErrorCode, "NoSuchKey", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(s3Exception.ErrorCode, "NoSuchUpload", StringComparison.OrdinalIgnoreCase))
                {
                    isS3Error = true;
                }
            }

            return isS3Error;
        }
    }
}
