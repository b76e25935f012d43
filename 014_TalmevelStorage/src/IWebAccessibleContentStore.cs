using System;

namespace Talmevel.Storage
{
    /// <summary>
    /// A read-only blob reference for backward compatibility
    /// </summary>
    public interface IWebAccessibleContentStore
    {
        /// <summary>
        /// Gets a secure, pre-authorized URL that can be used to access a web-accessible blob
        /// </summary>
        /// <param name="objectKey">The blob path/name</param>
        /// <param name="accessWindow">The window of time in which the URL is valid</param>
        /// <param name="contentDisposition">SAS override; Indicates how the content should be presented (inline in the browser vs downloaded)</param>
        /// <param name="cacheControl">SAS override; Specifies HTTP cache control header</param>
        string GetPresignedUrl(string objectKey, TimeSpan? accessWindow = null, string contentDisposition = null, string cacheControl = null);
    }
}
