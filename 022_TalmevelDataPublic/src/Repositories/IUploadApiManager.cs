namespace Talmevel.Data.Public.Repositories
{
    using System;
    using System.Collections.Generic;

    using Talmevel.Data.Public.Models.UploadAPI;

    /// <summary>
    /// Drives resumable file uploads: first initiate, then fetch signed URLs for each chunk, update
    /// progress, and finally set the delivery status.
    /// </summary>
    public interface IUploadApiManager
    {
        /// <summary>
        /// Initiates an upload of a file for a video delivery.
        /// </summary>
        /// <returns>The object containing upload credentials.</returns>
        InitiateUploadResponse InitiateUpload(RepositoryRequestContext context, Guid deliveryID, Guid? uploadTargetID, string filePath, long? finalizedFileSize, DateTime? clientTime, SessionFileUploadType? fileType, bool? forceMultipartUpload);

        /// <summary>
        /// Updates the status of an upload for a file.
        /// </summary>
        /// <returns>The object containing upload credentials.</returns>
        UpdateUploadResponse UpdateUpload(Guid fileID, string uploadID, long? finalizedFileSize, long uploadedFileSize, bool isCancelled, bool isComplete, bool resetUploadID);

        /// <summary>
        /// Generates signed URLs for an upload.
        /// </summary>
        /// <returns>The object containing upload credentials.</returns>
        SignedUrlsResponse GetSignedUrls(Guid fileID, string uploadID, IEnumerable<int> chunkIndexes, bool includeList, bool includeComplete, bool includeAbort, DateTime? clientTime);

        /// <summary>
        /// Sets the status to success or error
        /// </summary>
        /// <returns>The status of the delivery archive</returns>
        SetStatusResponse SetStatus(RepositoryRequestContext context, Guid deliveryID, bool success);
    }
}
