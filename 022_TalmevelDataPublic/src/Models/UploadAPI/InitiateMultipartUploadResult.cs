/*
 * Holds the bucket, key and upload id returned when a multipart upload is started.
 */
namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class InitiateMultipartUploadResult
    {
        public string Bucket { get; set; }
        public string Key { get; set; }
        public string UploadId { get; set; }
    }
}
