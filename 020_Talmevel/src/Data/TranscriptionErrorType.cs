/*
 * Transcription error codes, each with an explicit number from 0 to 57. Most of the older names
 * end in _RequestSent, _RequestNotSent or _Unknown, while the later provider-client kinds carry no
 * such suffix.
 */
namespace Talmevel.Data
{
    /// <summary>
    /// Defines the possible error types that can occur in transcription, used to have a consistent error reporting method
    /// </summary>
    public enum TranscriptionErrorType
    {
        /// <summary>
        /// SessionDeleted_RequestSent is 0, so a default-initialized value of this type reads as
        /// this error rather than as no error.
        /// </summary>
        SessionDeleted_RequestSent = 0,
        CannotGenerateAudioFile_RequestNotSent = 1,
        NoAccountInfo_RequestNotSent = 2,
        NoMediaUrl_RequestNotSent = 3,
        NoTranscriptUrl_RequestSent = 4,
        TranscriptParseError_RequestSent = 5,
        ImportError_RequestSent = 6,
        AutomaticSyncStatusUpdate_RequestSent = 7,
        Cielo24NoTaskFound_RequestSent = 8,
        Cielo24TaskFailed_RequestSent = 9,
        Cielo24ErrorReturned_Unknown = 10,
        NotEnoughMoney_RequestNotSent = 11,
        Cielo24JobMissingTasks_RequestSent = 12,
        ManualForcedFailure_RequestSent = 13,
        ManualForcedFailure_RequestNotSent = 14,
        MediaSpeechFactory_FailedToGetResults = 15,
        MediaSpeechFactory_MissingResults = 16,
        MediaSpeechFactory_FailedToGetStatus = 17,
        MediaSpeechFactory_UnexpectedJobCount = 18,
        MediaSpeechFactory_FailedToQueueJob = 19,
        MediaSpeechFactory_BadNewJobId = 20,
        MediaSpeechFactory_LoginFailed = 21,
        ThreePlayMediaTaskFailed_RequestSent = 22,
        ThreePlayMediaErrorReturned_Unknown = 23,
        ThreePlayMediaErrorInternal_InvalidFileID_RequestSent = 24,
        ThreePlayMediaErrorReturned_InvalidFileID_Unknown = 25,
        ThreePlayMediaErrorReturned_InvalidStatusInfo_RequestSent = 26,
        ImportProvider_UploadError = 27,
        AutomaticSync_ErrorFileFound = 28,
        AutomaticSync_TestProviderCalled = 29,
        RevErrorReturned_Unknown = 30,
        RevTaskFailed_RequestSent = 31,
        VerbitAiJobFailed_RequestSent = 32,
        VerbitAiErrorReturned_Unknown = 33,
        ProviderJobDeleted_RequestSent = 34,
        NoTimelineGenerated_RequestNotSent = 35,
        NoTranscriptionTimelineUrl_RequestSent = 36,
        CannotGenerateVideo_RequestNotSent = 37,
        FinishMediaError_RequestNotSent = 38,
        JobSystemFailed_TaskTooOld_Unknown = 39,
        AIMediaErrorReturned_Unknown = 40,
        AIMediaError_JobFailed = 41,
        ZoomTranscriptionImport_TimedOut_RequestSent = 42,
        WavelErrorReturned_Unknown = 43,
        WavelError_JobFailed = 44,
        AutomaticSync_ErrorReturned = 45,
        JobCreationError_RequestFailed = 46,
        // The kinds the transcription provider clients (038) report
        DeletedByProvider = ProviderJobDeleted_RequestSent,
        /// <summary>
        /// Numbering resumes at 47, right after JobCreationError_RequestFailed (46), because
        /// DeletedByProvider above is an alias for 34 rather than a new code. As with any duplicate
        /// enum value, formatting 34 as text may yield either name, and the two names cannot both
        /// be case labels in one switch.
        /// </summary>
        NoAudioOrVideo = 47,
        CredentialsError = 48,
        UserError = 49,
        ProviderParameterInvalid = 50,
        ProviderMediaError = 51,
        ProviderProcessingFailure = 52,
        ProviderNoLongerSupportsVersion = 53,
        ProviderError = 54,
        SubmissionRejected = 55,
        TranscriptRejected = 56,
        /// <summary>
        /// VerbitApiKeyMissing is the highest code, 57; a new kind would take 58.
        /// </summary>
        VerbitApiKeyMissing = 57,
    }
}
