/*
 * A request to start uploading a file for a session. Its nullable fields are optional, so null
 * means that no value was given.
 */
using System;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class InitiateUploadRequest : UploadAPIRequest
    {
        public Guid SessionID { get; set; }
        public Guid? UploadTargetID { get; set; }

        public string FilePath { get; set; }
        public long? FinalizedFileSize { get; set; }

        public DateTime? ClientTime { get; set; }

        public SessionFileUploadType? FileType { get; set; }

        public bool? ForceMultipartUpload { get; set; }
    }
}
