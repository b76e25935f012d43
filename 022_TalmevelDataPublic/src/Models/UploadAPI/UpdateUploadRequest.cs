/*
 * Reports upload progress: bytes sent so far, the final size if known, whether the upload finished
 * or was cancelled, and its upload id.
 */
using System;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class UpdateUploadRequest : UploadAPIRequest
    {
        public Guid FileID { get; set; }

        public long? FinalizedFileSize { get; set; }
        public long UploadedFileSize { get; set; }

        public bool IsComplete { get; set; }
        public bool IsCancelled { get; set; }

        public string UploadID { get; set; }

        public bool? ResetUploadID { get; set; }
    }
}
