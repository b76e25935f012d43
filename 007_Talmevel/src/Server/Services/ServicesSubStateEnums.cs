using System;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Task-specific substates use positive values; the shared codes in CommonServiceTasksSubState
    /// are zero or negative so the two ranges do not clash.
    /// </summary>
    public enum CopyServiceTaskSubState : int
    {
        CreateRequested = 1,
        CopyDataContentFailure = 2,
        CopyWebContentFailure = 3
    }

    public enum CommonServiceTasksSubState : int
    {
        /// <summary>
        /// Kept so that existing values of 0 still parse.
        /// </summary>
        [Obsolete("This should not be used but apparently has been used in various scripts " +
            "so we define here to allow parsing w/o errors.")]
        Uninitialized = 0,
        /// <summary>
        /// Values from -1 to -13 are general task lifecycle states and failures; grouped ranges
        /// start at -100, -200 and -300.
        /// </summary>
        CheckedOutForProcessing = -1,
        TransferringFilesToTaskProcessor = -2,
        TransferringFilesToTaskProcessorFailed = -3,
        PerformingCoreProcessing = -4,
        PerformingCoreProcessingFailed = -5,
        PublishingTaskProcessingResults = -6,
        PublishingTaskProcessingResultsFailed = -7,
        ParsingServiceTaskDataFailed = -8,
        PublishingServiceTaskFile = -9,
        PublishingServiceTaskFileFailed = -10,
        TaskTimeOutDetected = -11,
        TaskDetectedAsInvalid = -12,
        TaskTooOld = -13,
        GraphHungWhileProcessingSourceContent = -100,

        #region Powerpoint Specific Errors

        PowerPointInitializationFailure = -200,
        PowerPointFileLoadFailure = -201,
        PowerPointImageExtractionFailure = -202,
        PowerPointTextExtractionFailure = -203,
        PowerPointExecutionFailure = -204,
        PowerPointSourceFileNotAvailable = -205,
        
        #endregion /* PowerPoint */

        #region External Converter Errors

        ExternalConverterRequired  = -300,
        ExternalConvertionFailure = -301,
        ExternalConvertionTimeout = -302,
        ExternalOutputFileNotFound = -303,

        #endregion /* External Converter */
    }

    public enum DeleteEncodingsTaskSubState : int
    {
        DeleteWebContentFileFailure = 1,
        DeleteWebContentFolderFailure = 2
    }

    public enum DeleteTranscriptionFilesTaskSubState : int
    {
        DeleteWebContentFolderFailure = 1
    }

#if OLDER_COPIES // a copy of 036's DeleteSessionFilesTaskSubState (README, "Files left out of the build")
    public enum DeleteSessionFilesTaskSubState : int
    {
        DeleteWebContentFailure = 1,
        DeleteDataContentFailure = 2
    }
#endif

    public enum MergeServiceTaskSubState : int
    {
        CreateRequested = 1,
        CreateStreamRename = 2,
        CreateEventTargetRename = 3,
        CopyDataContentFailure = 4,
        CopyWebContentFailure = 5
    }

    /// <summary>
    /// Codes 1 to 4 describe bad input, 5 and 6 describe failures during processing.
    /// </summary>
    public enum UnisonServiceTaskSubState : int
    {
        // Basic technical reasons that can cause a task to fail
        PrimaryImportContainsNoAudioStream = 1,
        SecondaryImportContainsNoVideoStream = 2,
        CorruptOrInvalidInputFile = 3,
        SourceResolutionOutOfRange = 4,

        // Graph task failed for unidentified reason
        UnisonOutputFileNotFound = 5,

        // Unison encode stage failed
        EncodeFailed = 6,
    }
}
