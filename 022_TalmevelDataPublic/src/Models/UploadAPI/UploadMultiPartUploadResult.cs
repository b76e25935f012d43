using Newtonsoft.Json;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    /// <summary>
    /// Result path for an uploaded part
    /// </summary>
    public class UploadMultiPartUploadResult
    {
        /// <summary>
        /// The index of the part that was uploaded starting from 1
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The ETag identifier assigned by the Content store for the part uploaded
        /// </summary>
        public string ETag { get; set; }
    }
}
