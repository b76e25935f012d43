namespace Talmevel.Recorder
{
    /// <summary>
    /// Raised with the device that produced the event.
    /// </summary>
    public delegate void DeviceEventReceivedDelegate(Recordable device);

    /// <summary>
    /// Enumerates the operations that can be requested of a device.
    /// </summary>
    public enum DeviceOperation
    {
        /// <summary>
        /// No operation.
        /// </summary>
        None = 0,

        /// <summary>
        /// Start the preview.
        /// </summary>
        StartPreview = 1,

        /// <summary>
        /// Start recording.
        /// </summary>
        StartRecording = 2,

        /// <summary>
        /// Stop recording.
        /// </summary>
        StopRecording = 3,

        /// <summary>
        /// Start broadcasting.
        /// </summary>
        StartBroadcast = 4,

        /// <summary>
        /// Pause broadcasting.
        /// </summary>
        PauseBroadcast = 5
    }

    /// <summary>
    /// success reports whether the op finished; a failed op still raises this with false.
    /// </summary>
    public delegate void DeviceOperationCompleteDelegate(Recordable device, DeviceOperation op, bool success);

    /// <summary>
    /// Enumerates the types of device notifications.
    /// </summary>
    /// <remarks>This does not cover all device state notifications</remarks>
    public enum DeviceNotificationType
    {
        /// <summary>
        /// The PowerPoint Add-In notified us that the protected view window was activated.
        /// </summary>
        PowerPointProtectedViewWindowActivate
    }

    /// <summary>
    /// Only protected view activation is reported through this path; other state goes through other
    /// events.
    /// </summary>
    public delegate void DeviceNotificationDelegate(Recordable device, DeviceNotificationType type);
}
