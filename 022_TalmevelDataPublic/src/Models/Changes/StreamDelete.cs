using System;

namespace Talmevel.Data.Public.Models.Changes {
    /// <summary>
    /// Represents a detail of a stream that will be removed in this update
    /// 
    /// This is in place to allow extension of necessary metadata to perform the change
    /// without requiring a breaking change in the API.
    /// </summary>
    public class StreamDelete {
        /// <summary>
        /// The public ID of the stream in the current session
        /// </summary>
        public Guid StreamId { get; set; }
    }
}
