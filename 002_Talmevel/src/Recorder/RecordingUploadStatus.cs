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
    }
}
