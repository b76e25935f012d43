namespace Talmevel.Recorder
{
    /// <summary>
    /// Tracks creation state
    /// </summary>
    public enum CreateRecordingState
    {
        /// <summary>
        /// RecordingSetup is zero, so it is the default value.
        /// </summary>
        RecordingSetup,
        Recording,
    }
}
