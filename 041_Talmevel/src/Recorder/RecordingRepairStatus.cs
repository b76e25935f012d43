namespace Talmevel.Recorder
{
    /// <summary>
    /// Enumerates the result status of a recording repair attempt.
    /// </summary>
    public enum RecordingRepairStatus
    {
        /// <summary>
        /// Recording has not been repaired.
        /// </summary>
        NotRepaired = 0,

        /// <summary>
        /// Recording repair is successful.
        /// </summary>
        Success,

        /// <summary>
        /// Repair failed because stream has invalid length.
        /// </summary>
        FailedInvalidStream,

        /// <summary>
        /// Repair failed because there is no content to repair.
        /// </summary>
        FailedNoContent,
        
        /// <summary>
        /// Repair failed due to an unknown error.
        /// </summary>
        FailedUnknown,

        /// <summary>
        /// Repair failed because a DLL needed was not registered (E_CLASSNOTREGISTERED).
        /// </summary>
        FailedClassNotRegistered,

        /// <summary>
        /// Repair failed because of invalid times.
        /// </summary>
        FailedInvalidTimes
    }
}
