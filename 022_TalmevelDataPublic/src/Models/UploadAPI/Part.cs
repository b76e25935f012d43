/*
 * Pairs a part number with its ETag, and CompleteMultipartUpload writes both into its XML.
 */
namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class Part
    {
        public int PartNumber { get; set; }

        public string ETag { get; set; }

        public Part(int partNumber, string etag)
        {
            PartNumber = partNumber;
            ETag = etag;
        }
    }
}
