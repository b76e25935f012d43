namespace Talmevel.Data
{
    /// <summary>
    /// Defines the different states for transcription records
    /// </summary>
    public enum TranscriptionStatus
    {
        /// <summary>
        /// Values are not a strict timeline: GeneratingMediaFiles and MediaFilesReady come after
        /// Error in number but before the request in flow, so avoid range comparisons.
        /// </summary>
        Unprocessed           = 0,
        TranscriptRequested   = 1,
        TranscriptReady       = 2, // We've requested the transcript but the service hasn't finished doing it
        TranscriptReceived    = 3, // The service has finished with the data and we've downloaded it
        TranscriptImported    = 4,
        Error                 = 5, // Something went wrong in the process of provisioning, uploading, importing, or checking status.
        SessionHasNoAudio     = 6, // We checked for audio in the session's speech factory log and didn't find any.
        GeneratingMediaFiles  = 7, // Initial download of media, Speech Factory output generation
        MediaFilesReady       = 8, // Upload of media files to a provider, getting a link from providers, etc
        Completed             = 9,
        Cancelled             = 10,
        // The names the transcription provider clients (038) use
        Requested             = TranscriptRequested,
        Ready                 = TranscriptReady,
        Received              = TranscriptReceived,
        Failed                = Error,
        NoAudio               = SessionHasNoAudio,
        AwaitingProvider      = 11, // The provider holds the job and has not started on it
        AbortRequested        = 12, // Cancelling the job at the provider was asked for
    }
}
