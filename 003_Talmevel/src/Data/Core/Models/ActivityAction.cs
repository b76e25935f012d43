namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// The enum ActivityAction declares the (wrapper generic) object that data can be posted to Talmevel.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data")]
    public enum ActivityAction
    {
        /// <summary>
        /// The SchedulingCreated value indicates that the ScheduledRecording was created in this session folder
        /// as a new ScheduledRecording object. This should only happen if the session folder has a scheduled
        /// recording owned by the folder's creator.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Created = 0,

        /// <summary>
        /// The SchedulingScheduled value indicates that this ScheduledRecording was moved into this session folder,
        /// newly updated by the folder's creator to the new scheduled time.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Scheduled = 1,

        /// <summary>
        /// The SchedulingMoved value indicates that this ScheduledRecording was moved to a different session folder.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Moved = 2,

        /// <summary>
        /// The SchedulingDeleting value indicates that this ScheduledRecording was deleted at the generation of 
        /// this activity item.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Deleting = 3,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ScheduledRecording was merged.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Merging = 4,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ScheduledRecording was renamed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Renamed = 5,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ScheduledRecording was copied.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Copying = 9,

        /// <summary>
        /// The object was updated with new video/slides, or an existing video/slides was edited, or additional video/slides were added.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Edited = 38,

        /// <summary>
        /// The object failed to have new video/slides, or existing video/slides appended after the video/slides were updated with new video/slides, or existing video/slides were edited, or additional video/slides were added.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_FailedEditing = 39,

        /// <summary>
        /// The Recorder_Uploaded value indicates that the recorder accepted the request from the server, did some 
        /// processing, and has completed the process of uploading all media for a session into the upload directory.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Recorder_Uploaded = 6,

        /// <summary>
        /// The Recorder_Recording_Complete value indicates that the recorder accepted 
        /// the server start recording request, and now is reporting complete on a 
        /// previously started session with a matching activity Event ID.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Recorder_Recording = 7,

        /// <summary>
        /// The Recorder_Broadcasting value indicates that the recorder is now live broadcasting.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Recorder_Broadcasting = 8,

        /// <summary>
        /// The PackagerQueuedForPackaging value indicates that the packager has queued this object for packaging, and 
        /// is in the process of doing so.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Packager_QueuedForPackaging = 13,

        /// <summary>
        /// The PackagerPackaging value indicates that the packager has started processing this object.
        /// </summary>
        [System.Obsolete("New references to Packager_Packaging should not be used anymore -- this enum exists only to parse old ActivityActions already in the DB", false)]
        [System.Runtime.Serialization.EnumMember]
        Packager_Packaging = 14,

        /// <summary>
        /// The PackagerProcessingPpt value indicates that the packager has started processing a PowerPoint associated with this session.
        /// </summary>
        [System.Obsolete("New references to Packager_ProcessingPPT should not be used anymore -- this enum exists only to parse old ActivityActions already in the DB", false)]
        [System.Runtime.Serialization.EnumMember]
        Packager_ProcessingPPT = 15,

        /// <summary>
        /// The PackagerOpeningPpt value indicates that the packager is starting to open a PowerPoint file that 
        /// was submitted as part of this session.
        /// </summary>
        [System.Obsolete("New references to Packager_OpeningPPT should not be used anymore -- this enum exists only to parse old ActivityActions already in the DB", false)]
        [System.Runtime.Serialization.EnumMember]
        Packager_OpeningPPT = 16,
        
        /// <summary>
        /// The PackagerExtractingPptImages value indicates that the packager is processing a PowerPoint file 
        /// that was submitted as part of this session.
        /// </summary>
        [System.Obsolete("New references to Packager_ExtractingPPTImages should not be used anymore -- this enum exists only to parse old ActivityActions already in the DB", false)]
        [System.Runtime.Serialization.EnumMember]
        Packager_ExtractingPPTImages = 17,

        /// <summary>
        /// The PackagerExtractingPptText value indicates that the packager is processing a PowerPoint file 
        /// that was submitted as part of this session.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Packager_ExtractingPPTText = 18,

        /// <summary>
        /// The PackagerGeneratingThumbnails value indicates that the packager is creating thumbnail files for this session.
        /// </summary>
        [System.Obsolete("New references to Packager_GeneratingThumbnails should not be used anymore -- this enum exists only to parse old ActivityActions already in the DB", false)]
        [System.Runtime.Serialization.EnumMember]
        Packager_GeneratingThumbnails = 19,
        
        /// <summary>
        /// The PackagerProcessingVideo value indicates that the packager is in the process of processing 
        /// the video associated with this session.
        /// </summary>
        [System.Obsolete("New references to Packager_ProcessingVideo should not be used anymore -- this enum exists only to parse old ActivityActions already in the DB", false)]
        [System.Runtime.Serialization.EnumMember]
        Packager_ProcessingVideo = 20,

        /// <summary>
        /// The PackagerFailedPackaging value indicates that the packager could not successfully do any of the 
        /// packaging operations requested on this job and is reporting failure.
        /// </summary>
        [System.Obsolete("New references to Packager_FailedPackaging should not be used anymore -- this enum exists only to parse old ActivityActions already in the DB", false)]
        [System.Runtime.Serialization.EnumMember]
        Packager_FailedPackaging = 21,

        /// <summary>
        /// The PackagerPermanentFailedPackaging value indicates that the packager encountered a Permafailure when processing this Session.
        /// </summary>
        [System.Obsolete("New references to Packager_PermanentFailedPackaging should not be used anymore -- this enum exists only to parse old ActivityActions already in the DB", false)]
        [System.Runtime.Serialization.EnumMember]
        Packager_PermanentFailedPackaging = 40,
        
        /// <summary>
        /// The EncoderQueuedForEncoding value indicates that the encoder has queued this object for encoding, 
        /// and is in the process of doing so.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_QueuedForEncoding = 22,

        /// <summary>
        /// The EncoderQueuedForPodcastEncoding value indicates that the encoder has queued this object for podcast encoding, 
        /// and is in the process of doing so.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_QueuedForPodcastEncoding = 23,

        /// <summary>
        /// The EncoderPodcastEncoding value indicates that the encoder has started processing this podcast object, and is 
        /// encoding it into the various formats to be downloaded by users via the podcast feed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_PodcastEncoding = 24,

        /// <summary>
        /// The EncoderPreTranscoding value indicates that the encoder has started processing this object, and is 
        /// performing some pretranscode processing, such as re-muxing or requantization, to the source files before 
        /// encoding into ViewerEncodes or PodcastEncodes.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_PreTranscoding = 25,

        /// <summary>
        /// The EncoderEncoding value indicates that the encoder has started processing this object, and is 
        /// some combination of encoding into various bitrates suitable for streaming and encoding into other 
        /// formats that are directly downloaded by users. 
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_Encoding = 26,
        
        /// <summary>
        /// The EncoderPostTranscoding value indicates that the encoder has started processing this object, and is 
        /// performing some posttranscoding of the source or encoded files, such as embedding metadata.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_PostTranscoding = 27,

        /// <summary>
        /// The FailedEncoding value indicates that the encoder has successfully started processing this object, 
        /// but has not completed remux/encoding yet.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_FailedEncoding = 28,

        /// <summary>
        /// The PermanentFailedEncoding value indicates that the encoder Permafailed an encoding. The encoder should know approriately log, and later on the packager.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_PermanentFailedEncoding = 41,

        /// <summary>
        /// The EncoderFailedPodcastEncoding value indicates that the encoder has successfully started processing this podcast object, 
        /// but has not completed encoding yet.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_FailedPodcastEncoding = 29,

        /// <summary>
        /// The PermanentFailedPodcastEncoding value indicates that the encoder Permafailed podcast encoding. The encoder should logging appropriately, and later on the packager.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_PermanentFailedPodcastEncoding = 42,

        /// <summary>
        /// The FailedEncoderClient value indicates that the encoder managed to get the job but failed checking out the tasks associated with it.
        /// </summary>
        [System.Obsolete("No longer referenced", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_Encoder_FailedEncoderClient = 43,
        
        /// <summary>
        /// The FailedReportJobStatus value indicates that the encoder successfully finished encoding,
        /// but reporting job status to the server failed.
        /// </summary>
        [System.Obsolete("No longer referenced", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_Encoder_FailedReportJobStatus = 44,
        
        /// <summary>
        /// The FailedPublishingFiles value indicates that the encoder successfully finished encoding,
        /// but publishing the finished job result files failed.
        /// </summary>
        [System.Obsolete("No longer referenced", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_Encoder_FailedPublishingFiles = 45,
        
        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.EncoderClient Talmevel.ActivityLog.Common.Util.EncoderClientActivities.JobLockLost
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Encoder_JobLockLost = 52,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.Queued
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unison_Queued = 30,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.Packaging
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unison_Packaging = 33,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.FailedPackaging
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unison_FailedPackaging = 34,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.Uploading
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unison_Uploading = 37,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.IndexingInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.IndexingUpdate
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Indexing_Update = 46,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.IndexingInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.FailedIndexingUpdate
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Indexing_FailedUpdate = 47,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.IndexingInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.IndexingAdd
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Indexing_Add = 48,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.IndexingInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.FailedIndexingAdd
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Indexing_FailedAdd = 49,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.IndexingInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.IndexingDelete
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Indexing_Delete = 50,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.IndexingInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.FailedIndexingDelete
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Indexing_FailedDelete = 51,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.EventDefinition Talmevel.ActivityLog.Common.Util.ActivityAction.EventDefinitionLoggingAction
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        EventDefinitionLoggingAction = 55,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.ServiceClientProcessingWaitingForFiles
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Processing_WaitingForFiles = 10,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.ServiceClientProcessingCopyingFilesToScratch
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Processing_CopyingFilesToScratch = 11,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.ServiceClientProcessingPublishingFiles
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Processing_PublishingFiles = 12,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.ServiceClientProcessingFailedCopyingFilesToScratch
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Processing_FailedCopyingFilesToScratch = 53,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.ServiceClientProcessingFailedPublishingFiles
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Processing_FailedPublishingFiles = 54,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.CreateTask
        /// BUGBUG: 31947: Avoid new usage of this ActivityAction
        /// </summary>
        [System.Obsolete("BUGBUG: 31947: Avoid new usage of this ActivityAction", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_Transcription_CreateTask = 500,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.FailedCreatingTask
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_FailedToCreateTask = 501,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.FailedUpdatingTask
        /// </summary>
        [System.Obsolete("No longer referenced", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ServiceTask_UpdateTaskFailed = 502,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.PublishingTaskFile
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_PublishingTaskFile = 503,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.FailedPublishingTaskFile
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_FailedPublishingTaskFile = 504,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.JobCheckedOut
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_JobCheckout = 505,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.FailedJobCheckout
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_FailedJobCheckout = 506,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.PerformJobProcessing
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_PerformJobProcessing = 507,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.FailedJobProcessing
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_FailedJobProcessing = 508,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.TranscriptionServiceTaskActivities.PermaFailedJobProcessing
        /// </summary>
        [System.Obsolete("No longer in use", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ServiceTask_PermaFailedJobProcessing = 509,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.DEPRECATED_ServiceTask_RetryCountExceededPermafailing
        /// </summary>
        [System.Obsolete("No longer referenced", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ServiceTask_RetryCountExceededPermafailing = 510,

        /// <summary>
        /// BUGBUG: 31947: Client side logging for job state changes should be avoided
        /// </summary>
        [System.Obsolete("BUGBUG: 31947: Client side logging for job state changes should be avoided", false)]
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_CompleteJob = 511,

        /// <summary>
        /// BUGBUG: 31947: Client side logging for job state changes should be avoided
        /// </summary>
        [System.Obsolete("BUGBUG: 31947: Client side logging for job state changes should be avoided", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ServiceTask_FailedToCompleteJob = 512,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.ParsingServiceTaskData
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_ParsingServiceTaskData = 513,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.FailedParsingServiceTaskData
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_FailedParsingServiceTaskData = 514,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.PublishingFiles
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_PublishingFiles = 515,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.FailedPublishingFiles
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_FailedPublishingFiles = 516,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.TransferringDataToBackend
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_TransferringDataToBackend = 517,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ServiceTaskActivities.FailedTransferringDataToBackend
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_FailedTransferringDataToBackend = 519,

        /// <summary>
        /// BUGBUG: 31947: Avoid new usage of this overly generic ActivityAction
        /// </summary>
        [System.Obsolete("BUGBUG: 31947: Avoid new usage of this overly generic ActivityAction", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ServiceTask_OperationFailed = 520,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.DEPRECATED_MetadataExtractor_Processing
        /// BUGBUG: 31947: Avoid new usage of this task type specific ActivityAction
        /// </summary>
        [System.Obsolete("BUGBUG: 31947: Avoid new usage of this task type specific ActivityAction", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MetadataExtractor_Processing = 521,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.DEPRECATED_MetadataExtractor_Skipped
        /// BUGBUG: 31947: Avoid new usage of this task type specific ActivityAction
        /// </summary>
        [System.Obsolete("BUGBUG: 31947: Avoid new usage of this task type specific ActivityAction", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MetadataExtractor_Skipped = 522,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.DEPRECATED_MetadataExtractor_Failed
        /// BUGBUG: 31947: Avoid new usage of this task type specific ActivityAction
        /// </summary>
        [System.Obsolete("BUGBUG: 31947: Avoid new usage of this task type specific ActivityAction", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MetadataExtractor_Failed = 523,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_LockLost
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_LockLost = 524,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_Canceled
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_Canceled = 525,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_CancelFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_CancelFailed = 526,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_Created
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_Created = 527,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_FailedTask
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_FailedTask = 528,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_FailTaskFailure
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_FailTaskFailure = 529,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.DEPRECATED_ServiceTask_TaskLockExpirationDetected
        /// </summary>
        [System.Obsolete("No longer referenced", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ServiceTask_TaskLockExpirationDetected = 530,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_UpdateTaskProgressFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_UpdateTaskProgressFailed = 531,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_CompletedTask
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_CompletedTask = 532,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_CompleteTaskFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_CompleteTaskFailed = 533,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_CheckedOutTask
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_CheckedOutTask = 534,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_CheckOutTaskFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_CheckOutTaskFailed = 535,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_ReleaseTaskFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_ReleaseTaskFailed = 536,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_TaskMarkedForCancellation
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_TaskMarkedForCancellation = 537,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_MarkTasksAsInFlightFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_MarkTasksAsInFlightFailed = 538,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_CollectMetadata
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_CollectMetadata = 539,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_PublishResult
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_PublishResult = 540,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_CollectMetadataFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_CollectMetadataFailed = 541,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_PublishResultFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_PublishResultFailed = 542,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_MetadataInitialization
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_MetadataInitialization = 543,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_MetadataInitializationFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_MetadataInitializationFailed = 544,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_JobDependency_DependenciesCreated
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_JobDependency_DependenciesCreated = 545,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_JobDependency_AllDependenciesCompleted
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_JobDependency_AllDependenciesCompleted = 546,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_JobDependency_DependencyFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_JobDependency_DependencyFailed = 547,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_JobDependency_DependencyCancelled
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_JobDependency_DependencyCancelled = 548,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.TranscriptionServiceTask Talmevel.ActivityLog.Common.Util.ActivityAction.ServiceTask_HardFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServiceTask_HardFailed = 549,

        /// <summary>
        /// Found a Keynote timestamp with a negative value. This timestamp will need to be ignored until a fix is available from Apple.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaPackaging_NegativeTimeEventFound = 600,

        /// <summary>
        /// Found a Keynote timestamp with a negative value. This timestamp has been ignored before thumbnail selection.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaPackaging_NegativeTimeEventIgnored = 601,

        /// <summary>
        /// This Activity Action reports that there are no thumbnail points found in the given session.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaPackaging_NoThumbnailPointsFound = 602,

        /// <summary>
        /// For ConvertRawSampleToMP4
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_ConvertRawSampleToMP4 = 603,

        /// <summary>
        /// For DetectMediaStream
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_DetectMediaStream = 604,

        /// <summary>
        /// For GenerateMediaThumbnails
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_GenerateMediaThumbnails = 605,

        /// <summary>
        /// For EditWMVCopy
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_EditWMVCopy = 606,

        /// <summary>
        /// For EditMP4Encode
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_EditMP4Encode = 607,

        /// <summary>
        /// For EditMP4Remux
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_EditMP4Remux = 608,

        /// <summary>
        /// For ConvertRawSampleToMP4_Complete
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_ConvertRawSampleToMP4_Complete = 609,

        /// <summary>
        /// For DetectMediaStream_Complete
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_DetectMediaStream_Complete = 610,

        /// <summary>
        /// For GenerateMediaThumbnails_Complete
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_GenerateMediaThumbnails_Complete = 611,

        /// <summary>
        /// For EditWMVCopy_Complete
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_EditWMVCopy_Complete = 612,

        /// <summary>
        /// For EditMP4Encode_Complete
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_EditMP4Encode_Complete = 613,

        /// <summary>
        /// For EditMP4Remux_Complete
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_MediaPackaging_EditMP4Remux_Complete = 614,

        /// <summary>
        /// For DeleteStream
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaPackaging_DeleteStream = 615,

        /// <summary>
        /// For log that this Session is skipped when processing PPTs.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Packager_Skip_Keynote_Version = 630,

        /// <summary>
        /// For log that this Keynote version is ignored when processing PPTs.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Packager_Ignore_Keynote_Exception = 631,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.EncoderTasks Talmevel.ActivityLog.Common.Util.EncoderTaskActivities.DEPRECATED_UpdateTaskFailed
        /// </summary>
        [System.Obsolete("Use more specific actions than this generic one", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_EncoderTasks_UpdateTaskFailed = 700,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.EncoderTasks Talmevel.ActivityLog.Common.Util.EncoderTaskActivities.DEPRECATED_UpdateTaskFailedBadDateTime
        /// </summary>
        [System.Obsolete("Use more specific actions than this generic one", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_EncoderTasks_UpdateTaskFailedBadDateTime = 701,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for PrimaryWMV
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryWMVRemux = 702,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for PrimaryMP4Encode
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryMP4Encode = 703,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for PrimaryMP4Copy
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryMP4Copy = 704,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for PrimaryHLSRemux
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryHLSRemux = 705,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for SecondaryWMV
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryWMVCopy = 706,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for SecondaryMP4Encode
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryMP4Encode = 707,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for SecondaryMP4Copy
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryMP4Copy = 708,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for SecondaryHLSRemux
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryHLSRemux = 709,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for PrimaryVSPMP4Remux
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryVSPMP4Remux = 710,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for SecondaryVSPMP4Remux
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryVSPMP4Remux = 711,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for PrimaryWMVRemux
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryWMVRemux_Complete = 712,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for PrimaryMP4Copy
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryMP4Copy_Complete = 713,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for PrimaryMP4Encode
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryMP4Encode_Complete = 714,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for PrimaryHLSRemux
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryHLSRemux_Complete = 715,

        /// <summary>
        /// For Encoder log that a viewer encode has been requested for PrimaryVSPMP4Remux_Complete
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_PrimaryVSPMP4Remux_Complete = 716,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for SecondaryWMV
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryWMVCopy_Complete = 717,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for SecondaryMP4Copy
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryMP4Copy_Complete = 718,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for SecondaryMP4Encode
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryMP4Encode_Complete = 719,

        /// <summary>
        /// For Encoder log that a viewer encode his been requested for SecondaryHLSRemux
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryHLSRemux_Complete = 720,

        /// <summary>
        /// For Encoder log that a viewer encode has been requested for SecondaryVSPMP4Remux_Complete
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_ViewerEncode_SecondaryVSPMP4Remux_Complete = 721,

        /// <summary>
        /// Encoder log for when a user podcast delivery selection has indicated fastpath mode.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FastpathPodcast_DeliverySelected = 730,

        /// <summary>
        /// Encoder log for when a user has a tablet delivery selection has indicated fastpath mode.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FastpathTablet_DeliverySelected = 740,

        /// <summary>
        /// Encoder log for when a podcast has a tablet delivery selection has indicated defer mode.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DeferTablet_DeliverySelected = 741,

        /// <summary>
        /// For Encoder_Slide log that the tablet MP4Encode has been requested
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_PodcastTabletEncode_MP4Encode = 750,

        /// <summary>
        /// For Encoder_Slide log that the tablet MP4Encode has been Completed
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_PodcastTabletEncode_MP4Encode_Complete = 751,

        /// <summary>
        /// Log for the failure of slide packaging service to failed processing slides target .
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SlidePackagingServiceTaskWorker_FailureProcessingSlidesTarget = 760,

        /// <summary>
        /// Log for the encoder to enqueue a 1080p Ulison MP4 encode job.
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_UnisonEncode_MP4Encode = 770,

        /// <summary>
        /// Log for the encoder to enqueue a Upload 48 low resolution JPEG generation job.
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_UnisonEncode_GenerateMediaThumbnails = 771,

        /// <summary>
        /// Log for the encoder workor to enqueue an Upload MP4 Remux.
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_UnisonEncode_EditMP4Remux = 772,

        /// <summary>
        /// Log for the encoder to complete the 1080p Upload MP4 Encode job.
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_UnisonEncode_MP4Encode_Complete = 773,

        /// <summary>
        /// Log for the encoder to complete the UploadMedia Jpeg generation job.
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_UnisonEncode_GenerateMediaThumbnails_Complete = 774,

        /// <summary>
        /// Log for the encoder to complete the MP4Remux Job.
        /// </summary>
        [System.Obsolete("4.8.1 server or later does not generate this.", false)]
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_UnisonEncode_EditMP4Remux_Complete = 775,


        /// <summary>
        /// Session has been identified as bad and is being reaped.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StreamReaper_StreamReaped = 800,

        /// <summary>
        /// Bad session has been identified as valid and is being included.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StreamReaper_StreamRestored = 801,

        /// <summary>
        /// Stream has entered a broken state after a heartbeat goes stale
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StreamReaper_RecorderStreamCreated = 802,

        // ActivityAction value for some non-exceptional situation where a session was skipped for stream reaper processing
        [System.Runtime.Serialization.EnumMember]
        DEPRECATED_StreamReaper_RecorderStreamSkipped = 803,

        /// <summary>
        /// An active heartbeat has been deleted because its session has finalized.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StreamReaper_DeleteFinalizedHeartbeat = 804,

        /// <summary>
        /// An RTMP broadcast has been marked as stale.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StreamReaper_RtmpBroadcastMarkedAsStale = 805,

        /// <summary>
        /// An HLS broadcast has been marked as stale.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StreamReaper_HlsBroadcastMarkedAsStale = 806,

        /// <summary>
        /// An RTMP broadcast has been recovered.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StreamReaper_RtmpBroadcastRecovered = 807,

        /// <summary>
        /// An HLS broadcast has been recovered.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StreamReaper_HlsBroadcastRecovered = 808,


        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.ActivityAction.RecorderInfoStartRecordingSuccess
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RecorderInfo_StartRecordingSuccess = 900,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.ActivityAction.RecorderInfoFinalizeRecordingSuccess
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RecorderInfo_FinalizeRecordingSuccess = 901,

                
        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.MetadataExtractor Talmevel.ActivityLog.Common.Util.ActivityAction.MetadataExtractor_Processing
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MetadataExtractor_Processing = 1000,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.MetadataExtractor Talmevel.ActivityLog.Common.Util.ActivityAction.MetadataExtractor_Skipped
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MetadataExtractor_Skipped = 1001,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.MetadataExtractor Talmevel.ActivityLog.Common.Util.ActivityAction.MetadataExtractor_Failed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MetadataExtractor_Failed = 1002,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.MetadataExtractor Talmevel.ActivityLog.Common.Util.ActivityAction.MetadataExtractor_Complete
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MetadataExtractor_Complete = 1003,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ScheduledRecording was deleted.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Deleted = 1100,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ScheduledRecording was merged.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Merged = 1101,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ScheduledRecording was copied.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Copied = 1102,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ScheduledRecording was copied to from another object.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Copied_From = 1103,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ScheduledRecording was reference copied.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Reference_Copy = 1104,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.ScheduledRecording was reference copied to
        /// from another object.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Reference_Copy_From = 1105,

        /// <summary>
        /// A reference copy to another object was unlinked.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Object_Reference_Copy_Unlinked = 1106,


        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.ActivityInfo.UploadCompleted
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unison_Uploaded = 1200,

        /// <summary>
        /// When an external media import has gone through the fast-path workflow.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaImport_CaptureVideoFastPath = 1201,

        /// <summary>
        /// When an external media import has gone through the slow-path workflow
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaImport_CaptureVideoSlowPath = 1202,

        /// <summary>
        /// When a Zoom cloud recording has gone through the fast-path workflow
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaImport_ZoomVideoFastPath = 1203,

        /// <summary>
        /// When a Zoom cloud recording has gone through the slow-path workflow
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaImport_ZoomVideoSlowPath = 1204,

        /// <summary>
        /// When a Zoom cloud recording of audio has gone through the fastpath workflow
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaImport_ZoomAudioFastPath = 1205,

        /// <summary>
        /// When a Zoom cloud recording of audio has gone through the slowpath workflow
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaImport_ZoomAudioSlowPath = 1206,

        /// <summary>
        /// When a CaptureAudio external media import has gone through the fastpath workflow.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaImport_CaptureAudioFastPath = 1207,

        /// <summary>
        /// When a CaptureAudio external media import has gone through the slow-path workflow
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MediaImport_CaptureAudioSlowPath = 1208,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.RecorderActivities.BroadcastingComplete
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Recorder_Broadcasting_Complete = 1300,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.ActivityAction.RecorderInfoStartRecordingSuccess
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Recorder_Recording_Complete = 1301,

        /// <summary>
        /// The activity reports an API error or exception that occurred within the remote recorder API.
        /// For when responses express status as successful errors that the API handles.
		/// </summary>
		[System.Runtime.Serialization.EnumMember]
		Recorder_RemoteRecorderAPI_Reported_Error = 1302,

		/// <summary>
		/// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.UploadActivities.InvalidEvent
		/// </summary>
		[System.Runtime.Serialization.EnumMember]
        Upload_InvalidEvent = 1400,

        /// <summary>
        /// Talmevel.ActivityLog.Common.Util.ActivityObjectType.RecorderInfo Talmevel.ActivityLog.Common.Util.UploadActivities.InvalidCut
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Upload_InvalidCut = 1401,

		/// <summary>
        /// Session associated with an RTMP unnamed stream was deleted because it was empty
		/// </summary>
		[System.Runtime.Serialization.EnumMember]
        RTMP_DeleteEmptyStream = 1500,

        /// <summary>
        /// Delivery module did not receive the expected bitrate out the expected number of times
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RTMP_MediaErrorMessage = 1501,

        /// <summary>
        /// Broadcasting server created a stream key for our anonymous push
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RTMP_CreateStreamKey = 1502,

        /// <summary>
        /// Backend associated a stream key with a Talmevel session.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RTMP_AssociateStreamWithStreamKey = 1503,

        /// <summary>
        /// RTMP DVR package has duration zero so convert-to-VOD is disabled for this
        /// package.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RTMP_ForceDisableConvertToOnDemand = 1504,

        /// <summary>
        /// Human transcription-related events
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Human_Transcription_Request_Created = 1600,
        /// <summary>
        /// This code belongs to the human transcription group that starts at 1600, and it shares
        /// the summary on Human_Transcription_Request_Created above. Without an explicit Value,
        /// EnumMember makes the data contract carry the member name. Renaming the member therefore
        /// breaks callers on the other side of the contract, even if the number stays the same. The
        /// number 1601 must not change either, because stored log entries are read back by their
        /// numbers.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Human_Transcription_Sent_To_Provider = 1601,
        /// <summary>
        /// This is the last code in the human transcription group. New codes for this group can use
        /// 1603 through 1699, because the session group begins at 1700. Choosing any value already
        /// in use elsewhere would make old stored entries read back as the wrong action. Like every
        /// member here, it is exchanged by name through the data contract and stored by number, so
        /// keep both the name and the value fixed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Human_Transcription_Force_Error = 1602,

        /// <summary>
        /// Log for a Session undergoing full reprocessing
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_Reprocessing = 1700,

        /// <summary>
        /// Log for a Session undergoing repackaging
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_Repackaging = 1701,

        /// <summary>
        /// Log for a Session undergoing repackaging and reencoding
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_RepackagingAndReencoding = 1702,

        /// <summary>
        /// Busi Core logging for a Session being closed
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_Close = 1703,

        /// <summary>
        /// Busi Core logging for a Session being reopened
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_Reopen = 1704,

        /// <summary>
        /// Busi Core logging for a deletion of transcription event targets
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_DeleteTranscriptionEventTargets = 1705,

        /// <summary>
        /// Busi Core logging for a Session being marked for rehydration
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_Rehydrate = 1706,
        
        /// <summary>
        /// Busi Core logging for a Session being marked for dehydration
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_Dehydrate = 1707,

        /// <summary>
        /// Busi Core logging for a Session being restored
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_Restore = 1708,

        /// <summary>
        /// Logging for a Session being deletion from disk
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_Delete = 1709,

        /// <summary>
        /// Busi Core logging for upload viewer encode processing being suppressed because of low upload bitrate
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_LowerBitratePurge = 1710,

        /// <summary>
        /// Busi Core logging for Session HLS Podcast dehydration.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_HlsPodcastDehydration = 1711,

        /// <summary>
        /// Busi Core logging for a Session being restored from archive.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_RestoreFromArchive = 1712,

        /// <summary>
        /// Busi Core logging for a Session being archived.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_Archive = 1713,

        /// <summary>
        /// Busi Core logging for a Session being marked for dehydration from the Editor.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_EditorDehydration = 1714,

        /// <summary>
        /// Busi Core logging for a Session being marked for dehydration from the Rendition
        /// Service.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_RenditionDehydration = 1715,

        /// <summary>
        /// Busi Core logging for a Session being archived from dehydrated state.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_PodcastDehydration = 1717,

        /// <summary>
        /// Busi Core logging for a Session being marked for archive dehydration.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_ArchiveDehydration = 1716,

        /// <summary>
        /// The activity reports a Zoom API returning a "404 not found" for a recording.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_NotFound = 1800,

        /// <summary>
        /// The activity reports a failure to import a Zoom recording.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_Import_Failed = 1801,

        /// <summary>
        /// The activity reports a failure to import a Zoom recording, caused by an error in
        /// obtaining an OAuth token.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_OAuth_Token_Failure = 1802,

        /// <summary>
        /// The activity reports that a Zoom recording was not imported, as determined by the
        /// polling worker.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_Webhook_Not_Imported = 1803,

        /// <summary>
        /// The activity occurs when the integration is successfully installed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Integration_Installed = 1804,

        /// <summary>
        /// The activity reports when a Zoom recording was imported after reconnecting integration.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Integration_Reconnected = 1805,

        /// <summary>
        /// The activity reports when a Zoom recording was imported after removing and reconnecting integration.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Integration_Removed = 1806,

        /// <summary>
        /// The Activity reports that the Host of the Zoom Meeting, for which a Recoding Completed webhook has
        /// been received is not in an allowed import group
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_Import_Host_Not_In_Allowed_Import_Group = 1807,

        /// <summary>
        /// The Activity reports a failure in the Zoom polling process
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Polling_Worker_Recording_Polling_Failed = 1808,

        /// <summary>
        /// The Activity reports that the Zoom polling worker found recordings that were not imported
        /// and queued those recordings to be imported
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Polling_Worker_Found_Not_Imported_Recordings = 1809,

        /// <summary>
        /// The activity reports a Zoom recording as deleted after an API returns a '404 not found' error
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_Deleted = 1810,

        /// <summary>
        /// The activity reports that Zoom recordings in the polling process were not imported due to the
        /// external provider having no valid oauth token
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_Not_Imported_External_Provider_No_Valid_OAuth_Token = 1811,

        /// <summary>
        /// The Activity reports that the Zoom Recording was not imported because the Zoom API reported that the
        /// user is not authorized to download the Zoom recording.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_Not_Imported_Unauthorized_Download = 1812,

        /// <summary>
        /// The Activity reports when token update fails 
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Integration_Token_Update_Failure = 1813,

        /// <summary>
        /// The activity reports a Zoom session being rejected due to invalid data
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_Import_Rejected = 1814,

        /// <summary>
        /// DEPRECATED: Use Session_LowerBitratePurge, above
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Session_LowerBitratePurge_DEPRECATED = 1815,

        /// <summary>
        /// The Activity reports that no compatible media files were found when importing a Zoom recording.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_No_Media_Files = 1816,

        /// <summary>
        /// The Activity reports when a user tries to integrate to zoom with a free account (not supported).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Connected_Account_Is_Free_Not_Supported = 1817,

        /// <summary>
        /// The polling worker reports that the zoom token doesn't have all the required scopes.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Insufficient_Token_Permissions = 1818,

        /// <summary>
        /// The Activity reports that the zoom session failed to import after 10 retries.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Recording_Failed_Import_After_Retries = 1819,

        /// <summary>
        /// The activity reports when a Zoom recording was imported after reconnecting integration for Zoom user.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Integration_Reconnected_By_User = 1820,

        /// <summary>
        /// The activity reports when the integration is successfully installed for Zoom user.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Integration_Installed_By_User = 1821,

        /// <summary>
        /// The polling worker reports that Zoom API access is blocked due to too many failed requests
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Api_Access_Blocked = 1822,

        /// <summary>
        /// The polling worker reports that Zoom integrations on a site have been disabled
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Zoom_Site_Disabled = 1823,

        /// <summary>
        /// The activity reports a failure to import a Webex recording, caused by an error in obtaining an OAuth token.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Webex_OAuth_Token_Failure = 1900,

        /// <summary>
        /// The activity reports that Webex recordings in the polling process were not imported due to the external
        /// provider having no valid oauth token
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Webex_Recording_Not_Imported_External_Provider_No_Valid_OAuth_Token = 1901,

        /// <summary>
        /// The activity reports a failure to import a Webex recording.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Webex_Recording_Import_Failed = 1902,

        /// <summary>
        /// The activity reports a Webex API returning a "404 not found" for a recording.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Webex_Recording_Not_Found = 1903,

        /// <summary>
        /// The activity occurs when the integration is successfully installed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Webex_Integration_Installed = 1904,

        /// <summary>
        /// The activity reports when a Webex recording was imported after reconnecting integration.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Webex_Integration_Reconnected = 1905,

        /// <summary>
        /// The activity reports a failure in the Webex polling process.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Webex_Polling_Worker_Recording_Polling_Failed = 1906,

        /// <summary>
        /// The activity reports when Webex integration token update fails.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Webex_Integration_Token_Update_Failure = 1907,

        /// <summary>
        /// The activity reports a Webex session being rejected due to invalid data.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Webex_Recording_Import_Rejected = 1908,
        
        /// <summary>
        /// The activity reports that the TransferUploadWorker task failed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TransferUploadWorker_Error = 2000,

        /// <summary>
        /// The activity reports that the tenant has given admin consent for MS Graph permissions.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TeamsTenant_Integration_AdminConsentGranted = 2100,

        /// <summary>
        /// The activity reports when the teams user has completed MS Graph authentication.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TeamsUser_Integration_Installed = 2101,

        /// <summary>
        /// The activity reports that Teams recordings were not imported due to an error in the polling worker
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Teams_Polling_Worker_Recording_Polling_Failed = 2102,

        /// <summary>
        /// The activity reports that Teams recordings in the polling process were not imported due to the external
        /// provider having no valid oauth token.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Teams_Recording_Not_Imported_External_Provider_No_Valid_OAuth_Token = 2103,

        /// <summary>
        /// The activity reports that the teams meeting recording failed to import.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Teams_SessionUploadTask_Failed = 2104,

        /// <summary>
        /// The activity reports that Teams integration has been reauthenticated.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Teams_Integration_Reauthenticated = 2105,

        /// <summary>
        /// The activity reports that Teams integration has been removed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Teams_Integration_Removed = 2106,

        /// <summary>
        /// The activity reports that there was a failure to obtain an oauth token.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Teams_OAuth_Token_Failure = 2107,

        /// <summary>
        /// The activity reports that Teams integration has been paused.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Teams_Integration_Paused = 2108,

        /// <summary>
        /// The activity reports that Teams integration has been resumed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Teams_Integration_Resumed = 2109,

        /// <summary>
        /// The activity reports that there is a gap in the polling state.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Teams_Polling_Worker_Token_Gap_Found = 2110
    }
}
