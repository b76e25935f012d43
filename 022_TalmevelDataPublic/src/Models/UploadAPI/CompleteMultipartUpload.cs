/*
 * Builds the XML body that closes a multipart upload, listing each part's number and ETag under a
 * CompleteMultipartUpload root in the order Parts yields them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class CompleteMultipartUpload
    {
        public IEnumerable<Part> Parts { get; set; }

        public CompleteMultipartUpload(IEnumerable<Part> parts)
        {
            Parts = parts;
        }

        /// <summary>
        /// Parts is enumerated here, so a null Parts throws. An empty one gives just an empty root
        /// element.
        /// </summary>
        public string GetXmlString()
        {
            return new XElement(
                "CompleteMultipartUpload",
                Parts.Select(part => new XElement(
                    "Part",
                    new XElement("PartNumber", part.PartNumber),
                    new XElement("ETag", part.ETag)
                ))
            ).ToString();
        }
    }
}
