/*
 * A reply to an upload start saying whether to upload in parts, with a signed URL, file id and
 * content store upload id.
 */
using System;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class InitiateUploadResponse : UploadAPIResponse
    {
        public bool UseMultiPartUpload { get; set; }

        public SignedUrl SignedUrl { get; set; }
        public Guid FileID { get; set; }
        public string ContentStoreUploadID { get; set; }

        public InitiateUploadResponse()
        {
        }

        public InitiateUploadResponse(APIError error) : base(error)
        {
        }
    }
}
