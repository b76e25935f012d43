namespace Talmevel.Recorder
{
    public enum FileUploadStatus
    {
        /// <summary>
        /// Members carry implicit values 0 to 3, so reordering changes every stored value.
        /// </summary>
        OneTime,     // The file completes when the final POST rolls in. [Recorder4]

        Progressive, // The file is a partially uploaded file [Recorder5]

        Completed,  // This is to support the case in Recorder 5 where all fragments have been
                    // uploaded and poseted, but not all the POSTs have arrived.

        Failed,     // When an uploaded was cancelled [No longer used by Recorder 6.0]

        Waiting,    // Not uploaded yet (the recorder's upload manager starts it)

        Uploading,  // Being written and uploaded while recording (progressive)

        Ready,      // Written completely, ready to upload

        NeedsBackupConversion, // A raw backup file to convert before upload

        UploadQueued // Queued to upload with the recording (histogram files)
    }
}
