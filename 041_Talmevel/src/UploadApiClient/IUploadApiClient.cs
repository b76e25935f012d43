namespace Talmevel.UploadApiClient
{
    using System.Threading;
    using System.Threading.Tasks;
    using NLog;
    using Talmevel.Data.Public.Models.UploadAPI;

    /// <summary>
    /// The server's upload API and the content store it hands out signed URLs for: a file upload is initiated
    /// (the server says whether to put the file in one request or in parts), its parts are put to the signed URLs
    /// the server gives, the upload's progress is reported, and at the end the session's upload status is set.
    /// </summary>
    public interface IUploadApiClient
    {
        Task<InitiateUploadResponse> InitiateUploadAsync(InitiateUploadRequest initiateUploadRequest, ILogger logger, CancellationToken cancellationToken);

        Task<UpdateUploadResponse> UpdateUploadAsync(UpdateUploadRequest updateUploadRequest, ILogger logger, CancellationToken cancellationToken);

        Task<SignedUrlsResponse> GetSignedUrlAsync(SignedUrlsRequest signedUrlsRequest, ILogger logger, CancellationToken cancellationToken,
            bool includeList, bool includeComplete, bool includeAbort);

        Task<SetStatusResponse> SetStatusAsync(SetStatusRequest setStatusRequest, ILogger logger, CancellationToken cancellationToken);

        Task<ContentStoreResponse<WriteToContentStoreResponse>> WriteToContentStoreAsync(SignedUrl signedUrl, string filePath, ILogger logger,
            CancellationToken cancellationToken);

        Task<ContentStoreResponse<InitiateMultipartUploadResult>> InitiateMultiPartUploadToContentStoreAsync(SignedUrl signedUrl, ILogger logger,
            CancellationToken cancellationToken);

        Task<ContentStoreResponse<UploadMultiPartUploadResult>> UploadPartToContentStoreAsync(UploadPartSignedUrl uploadPartSignedUrl,
            string filePath, long fileOffset, long contentLengthInBytes, int uploadBufferSizeInBytes, ILogger logger, CancellationToken cancellationToken);

        Task<ContentStoreResponse<CompleteMultipartUploadResult>> CompleteMultiPartUploadToContentStoreAsync(SignedUrl signedUrl,
            CompleteMultipartUpload completeMultipartUpload, ILogger logger, CancellationToken cancellationToken);
    }
}
