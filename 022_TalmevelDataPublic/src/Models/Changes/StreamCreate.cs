using System;

namespace Talmevel.Data.Public.Models.Changes {
    /// <summary>
    /// Represents a stream that will be added within an API call
    /// </summary>
    public class StreamCreate {
        /// <summary>
        /// The public upload ID of the stream being added
        /// </summary>
        public Guid UploadId { get; set; }
    }
}
