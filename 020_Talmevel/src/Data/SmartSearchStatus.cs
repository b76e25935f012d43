namespace Talmevel.Data
{
    /// <summary>
    /// Enumeration to define the various states that we set for Smart Search on a given Delivery. Mirrors the format for the database column.
    /// </summary>
    public enum SmartSearchStatus
    {
        /// <summary>
        /// Requested and later states are set by different services, so each writer must only move
        /// the value forward from its own step.
        /// </summary>
        None = 0,
        Requested = 1,  // Set by SessionSearch after permissions are successfully set on a delivery
        Active =  2,    // Set by SpeechFactory once the optimized media has been moved
        Error =   3,    // SpeechFactory - if there's an issue with the media
        NoAudio = 4     // SpeechFactory - media file exists but has no audio content
    }
}
