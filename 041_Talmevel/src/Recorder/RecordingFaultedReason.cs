namespace Talmevel.Recorder
{
    using System;

    /// <summary>
    /// Enumerates the reasons that a recording may become faulted.
    /// </summary>
    public enum RecordingFaultedReason
    {
        /// <summary>
        /// Default value when not faulted
        /// </summary>
        NotFaulted = 0,

        /// <summary>
        /// Some streams had the wrong duration
        /// </summary>
        InvalidTimes = 1,

        /// <summary>
        /// Manifest is not set or has no streams
        /// </summary>
        BadManifest = 2,

        /// <summary>
        /// UploadManager reported an error
        /// </summary>
        UploadError = 3,

        /// <summary>
        /// Failed to finalize the finished recording, e.g. a plugin provider reported failure
        /// </summary>
        FinalizeFailed = 4,

        /// <summary>
        /// File manager reported 0 bytes of content
        /// </summary>
        EmptyFileContent = 5,

        /// <summary>
        /// The ID or RecordingID was not found
        /// </summary>
        MissingFile = 6,

        /// <summary>
        /// An unrecoverable error occured (like "Out of Memory"), all your bases are belong to us. The Recorder will stop recording and try to gracefully recover what it can when appropriate.
        /// </summary>
        UnrecoverableError = 7,

        /// <summary>
        /// Deleting a stream from the server failed; the recording stays locked for upload until repaired.
        /// </summary>
        DeleteStreamFault = 8
    }
}
