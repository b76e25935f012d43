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

        Failed      // When an uploaded was cancelled [No longer used by Recorder 6.0]
    }
}
