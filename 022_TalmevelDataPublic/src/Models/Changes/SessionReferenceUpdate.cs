using System;

namespace Talmevel.Data.Public.Models.Changes {
    /// <summary>
    /// Represents session reference metadata that is to be updated by the API
    /// </summary>
    public class SessionReferenceUpdate {
        /// <summary>
        /// The public ID of the session reference
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The updated start time value
        /// </summary>
        public long Start { get; set; }
        /// <summary>
        /// The updated order value
        /// </summary>
        public int Order { get; set; }
    }
}
