using System;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository interactions related to session file uploads
    /// </summary>
    public interface ISessionFileUploadRepository
        : IRepositoryQuery<SessionFileUpload, PagingOptions, SessionFileUploadFilter>, IRepository<Guid, SessionFileUpload>
    {
        /// <summary>
        /// Get information needed to upload the session
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <param name="deliveryID">Delivery ID of session</param>
        /// <returns>Session info needed to upload session</returns>
        RepositoryItemResult<SessionFileUploadSessionInfo> GetSessionInfo(RepositoryRequestContext context, Guid deliveryID);

        /// <summary>
        /// Get the Session File Upload if it exists
        /// or create a new session file upload
        /// </summary>
        /// <param name="newSessionFileUpload">Session file upload info</param>
        /// <returns>Existing or populated Session File Upload</returns>
        RepositoryItemResult<SessionFileUpload> GetExistingOrCreateFileUpload(SessionFileUpload newSessionFileUpload);

        /// <summary>
        /// Get information needed to upload session file
        /// </summary>
        /// <param name="fileID">Session file upload ID</param>
        /// <returns>Upload meta data needed to upload file</returns>
        RepositoryItemResult<SessionFileUpload> GetSessionFileUpload(Guid fileID);

        /// <summary>
        /// Update initiated upload meta data
        /// </summary>
        /// <param name="fileID">Session file upload ID</param>
        /// <param name="uploadID">Upload meta data needed to upload file</param>
        /// <param name="finalizedFileSize">Size of file uploaded</param>
        /// <param name="uploadedFileSize">The currently uploaded file size</param>
        /// <param name="sessionFileUploadState">The current state of the upload</param>
        /// <returns>Repository result indicating whether upload was successfully updated</returns>
        RepositoryResult UpdateSessionFileUpload(Guid fileID, string uploadID, long? finalizedFileSize, long? uploadedFileSize, SessionFileUploadState? sessionFileUploadState);

        /// <summary>
        /// Aborts upload at reqeuest of user
        /// </summary>
        /// <param name="fileID">Session file upload ID</param>
        /// <returns>Repository result indicating whether session file upload was successfully updated</returns>
        RepositoryResult AbortSessionFileUpload(Guid fileID);

        /// <summary>
        /// Resets the ContentStoreUploadID of the SessionFileUpload in preparation for another attempt to upload
        /// </summary>
        /// <param name="fileID">File ID of the session file upload to reset</param>
        /// <returns>Repository result indicating whether session file upload was successfully updated</returns>
        RepositoryResult ResetContentStoreUploadID(Guid fileID);

        /// <summary>
        /// Gets the affiliation object corresponding to the delivery pubilc id given
        /// </summary>
        /// <param name="deliveryID">Public ID for the delivery</param>
        /// <returns>The affiliation</returns>
        RepositoryItemResult<Affiliation> GetAffiliation(Guid deliveryID);
    }
}
