using System;

namespace Talmevel.Data.Public.Models.Changes {
    /// <summary>
    /// Represents the session reference that will be added within an API call
    /// </summary>
    public class SessionReferenceCreate {
        /// <summary>
        /// The public ID of the session that the reference points to
        /// </summary>
        public Guid ReferencedSessionId { get; set; }
        /// <summary>
        /// The start time (in milliseconds) of the reference
        /// </summary>
        public long Start { get; set; }
        /// <summary>
        /// The order of the session reference
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// The cuts for this session reference
        /// </summary>
        public SessionReferenceCreateCut[] Cuts { get; set; }
    }
}
