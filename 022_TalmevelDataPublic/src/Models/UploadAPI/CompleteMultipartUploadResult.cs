/*
 * Holds the bucket, key, upload id, location and ETag that come back once a multipart upload is
 * completed.
 */
namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class CompleteMultipartUploadResult
    {
        public string Bucket { get; set; }
        public string Key { get; set; }
        public string UploadId { get; set; }
        public string Location { get; set; }
        public string ETag { get; set; }
    }
}
