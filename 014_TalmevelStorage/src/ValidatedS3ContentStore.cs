using System;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Log.Application;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage
{
    /// <summary>
    /// The actual content store class
    /// </summary>
    public class ValidatedS3ContentStore : ContentStoreValidator<S3ContentStore>, IWebAccessibleContentStore
    {
        /// <summary>
        /// Constructer
        /// </summary>
        /// <param name="contentStore">inner S3ContentStore</param>
        public ValidatedS3ContentStore(S3ContentStore contentStore) : base(contentStore)
        {
        }

        /// <summary>
        /// Get the presigned url to download object
        /// </summary>
        /// <param name="objectKey">Object like like content/customers/customer key/file to get presigned url for</param>
        /// <param name="accessWindow">Optional time the presigned url should be valid for.</param>
        /// <param name="contentDisposition">Optional content disposition header to go along with the request ("inline" and "attachment" only). null indicates no content disposition header.</param>
        /// <param name="cacheControl">Optional string representing the cache-control (max-age, no-cache, no-store) headers for this request</param>
        /// <returns>Presigned url. If there are any issues returns empty string</returns>
        public string GetPresignedUrl(string objectKey, TimeSpan? accessWindow = null, string contentDisposition = null, string cacheControl = null)
        {
            // Passes straight to the inner store, so the empty-string result on failure comes from
            // there.
            return _baseStore.GetPresignedUrl(objectKey, accessWindow, contentDisposition, cacheControl);
        }
    }
}
