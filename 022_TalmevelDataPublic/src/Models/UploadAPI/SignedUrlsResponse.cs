/*
 * Carries signed URLs to list, complete and abort a multipart upload, plus one signed URL for each
 * part to upload. The error constructor hands an APIError to the base.
 */
using System.Collections.Generic;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class SignedUrlsResponse : UploadAPIResponse
    {
        public SignedUrl ListPartsUrl { get; set; }
        public SignedUrl CompleteUploadUrl { get; set; }
        public SignedUrl AbortUploadUrl { get; set; }
        public IEnumerable<UploadPartSignedUrl> UploadPartUrls { get; set; }

        public SignedUrlsResponse()
        {
        }

        public SignedUrlsResponse(APIError error) : base(error)
        {
        }
    }
}
