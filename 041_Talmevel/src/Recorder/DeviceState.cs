namespace Talmevel.Recorder
{
    /// <summary>
    /// Transitional states (StartingPreview, Starting, Stopping) precede their settled states;
    /// Error is terminal and has no way out in this enum.
    /// </summary>
    public enum DeviceState
    {
        /// <summary>
        ///  A start preview operation has been requested
        /// </summary>
        StartingPreview,

        /// <summary>
        /// The device is in its 'Preview Started' state.
        /// </summary>
        PreviewStarted,

        /// <summary>
        /// A start operation has been requested.
        /// </summary>
        Starting,

        /// <summary>
        /// The device is in its 'Started' state.
        /// </summary>
        Started,

        /// <summary>
        /// A stop operation has been requested.
        /// </summary>
        Stopping,

        /// <summary>
        /// The device is in its 'Stopped' state.
        /// </summary>
        Stopped,

        /// <summary>
        /// The device is in an unrecoverable error state.
        /// </summary>
        Error
    }
}
