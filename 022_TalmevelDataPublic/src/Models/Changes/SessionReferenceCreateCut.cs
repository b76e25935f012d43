namespace Talmevel.Data.Public.Models.Changes {

    /// <summary>
    /// Represents a cut to be added to a session reference
    /// </summary>
    public class SessionReferenceCreateCut {

        /// <summary>
        /// The start of the segment in seconds
        /// </summary>
        public double Start { get; set; }
        /// <summary>
        /// The duration of the segment in seconds
        /// </summary>
        public double Duration { get; set; }
    }
}
