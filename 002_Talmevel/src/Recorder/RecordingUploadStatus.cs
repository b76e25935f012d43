namespace Talmevel.Recorder
{
    /// <summary>
    /// Implicit values 0 to 5; appending keeps existing stored values unchanged.
    /// </summary>
    public enum RecordingUploadStatus
    {
        Offline,
        Paused,
        Uploading,
        Completed,
        Deleted,
        Faulted,
        Waiting,            // recorded (or recording), not yet handed to the uploader
        Uploaded,           // every file sent through the chunked receiver (RecordingUploader)
        Finalizing,         // files sent, the server finalizing the recording
        FaultedFinalizing,  // upload or finalizing failed; FaultedReason and FaultMessage say why
        UploadEnabled,      // repaired, with a session: may upload
        UploadDisabled,     // repaired, without a session: kept locally
    }
}
