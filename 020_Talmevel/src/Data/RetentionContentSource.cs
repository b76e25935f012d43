namespace Talmevel.Data
{
    /// <summary>
    /// Stored as a byte; Unclassified is 0, so default content falls into it.
    /// </summary>
    public enum RetentionContentSource: byte
    {
        /// <summary>
        /// Content was not classified in a more specific category.
        /// </summary>
        Unclassified = 0,

        /// <summary>
        /// Content that originated from an external meeting provider.
        /// </summary>
        MeetingIntegrations = 1,

        /// <summary>
        /// Content that originated from a Talmevel Remote Recorder.
        /// </summary>
        RemoteRecorder = 2,
    }
}
