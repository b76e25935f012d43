using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    /// <summary>
    /// Upload part pre-signed url
    /// </summary>
    public class UploadPartSignedUrl : System.ICloneable
    {
        /// <summary>
        /// Upload part index
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Signed URL for uploading the part
        /// </summary>
        public SignedUrl UploadPartUrl { get; set; }

        /// <summary>
        /// Makes a copy out of the this object
        /// </summary>
        /// <returns> The copy of the this object </returns>
        public object Clone()
        {
            // The signed URL is cloned as well, so changing the copy leaves the original
            // unchanged. A null UploadPartUrl stays null rather than throwing, and Index is copied
            // by value.
            return new UploadPartSignedUrl
            {
                Index = this.Index,
                UploadPartUrl = (SignedUrl)this.UploadPartUrl?.Clone()
            };
        }
    }
}
