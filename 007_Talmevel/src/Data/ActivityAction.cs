using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Defines all of the possible activity codes that can be sent to the ActivityLog table
    /// in the SQL database.
    ///
    /// NOTE: The enumeration values must be preserved between builds. It is how we track what actions
    /// have occurred. If you change these values, add a new value to the end of the enumeration, or ever
    /// try to insert the same value twice bad things will happen.  Don't try to use Object.Action as a type code!
    /// </summary>
    [DataContract]
    public enum ActivityAction {
        /// <summary>
        /// An object is created. Created means that the associated item record has been
        /// added to the database.
        /// </summary>
        [EnumMember]
        Object_Created = 0,
        /// <summary>
        /// An object is scheduled. Scheduled means that the item has a new schedule
        /// record created referring to it.
        /// </summary>
        [EnumMember]
        Object_Scheduled = 1,
        /// <summary>
        /// An object is moved from one directory to another.
        /// </summary>
        [EnumMember]
        Object_Moved = 2,
        /// <summary>
        /// An object is deleted.
        /// </summary>
        [EnumMember]
        Object_Deleted = 3,
        /// <summary>
        /// An object is merged into another object.
        /// </summary>
        [EnumMember]
        Object_Merged = 4,
        /// <summary>
        /// An object is renamed.
        /// </summary>
        [EnumMember]
        Object_Renamed = 5,

        /// <summary>
        /// Object has been edited.
        /// </summary>
        [EnumMember]
        Object_Edited = 38,
        /// <summary>
        /// Object failed to be edited.
        /// </summary>
        [EnumMember]
        Object_FailedEditing = 39,

        /// <summary>
        /// The Talmevel Recorder is uploading
        /// </summary>
        [EnumMember]
        Recorder_Uploading = 6,
        /// <summary>
        /// The Talmevel Recorder finished uploading and is now processing
        /// </summary>
        [EnumMember]
        Recorder_Recording = 7,
        /// <summary>
        /// The Talmevel Recorder is broadcasting a live presentation from this machine.
        /// </summary>
        [EnumMember]
        Recorder_Broadcasting = 8,

        /// <summary>
        /// A Talmevel Recorder is waiting for the user to insert additional media
        /// </summary>
        [EnumMember]
        Processing_WaitingForFiles = 10,
        /// <summary>
        /// The Recorder is copying files from the portable device to the local scratch folder
        /// </summary>
        [EnumMember]
        Processing_CopyingFilesToScratch = 11,
        /// <summary>
        /// The Recorder is publishing the output files to the Data Server
        /// </summary>
        [EnumMember]
        Processing_PublishingFiles = 12,

        /// <summary>
        /// The session has been added to the Packager task queue
        /// </summary>
        [EnumMember]
        Packager_QueuedForPackaging = 13,
        /// <summary>
        /// The Packager is packaging the object and its thumbnails
        /// </summary>
        [EnumMember]
        Packager_Packaging = 14,

        /// <summary>
        /// The Packager is processing a PowerPoint file
        /// </summary>
        [EnumMember]
        Packager_ProcessingPPT = 15,
        /// <summary>
        /// The Packager is opening the PowerPoint file
        /// </summary>
        [EnumMember]
        Packager_OpeningPPT = 16,
        /// <summary>
        /// The Packager is extracting the images embedded in the PowerPoint file
        /// </summary>
        [EnumMember]
        Packager_ExtractingPPTImages = 17,
        /// <summary>
        /// The Packager is parsing the embedded PowerPoint text
        /// </summary>
        [EnumMember]
        Packager_ExtractingPPTText = 18,

        /// <summary>
        /// The Packager generating the thumbnail images based on the captions 
        /// added by the Recorder
        /// </summary>
        [EnumMember]
        Packager_GeneratingThumbnails = 19,

        /// <summary>
        /// The videos are being processed
        /// </summary>
        [EnumMember]
        Packager_ProcessingVideo = 20,

        /// <summary>
        /// The Packager encountered an error while trying to process the session and will try
        /// again next cycle.
        /// </summary>
        [EnumMember]
        Packager_FailedPackaging = 21,
        
        /// <summary>
        /// The Packager encountered an unrecoverable error trying to package the component files on
        /// the Data Server. Note that this would almost certainly point to a bug in the encoder,
        /// and not a problem with the user's data files or other situations out of Talmevel's control.
        /// </summary>
        [EnumMember]
        Packager_PermanentFailedPackaging = 40,

        /// <summary>
        /// The EncoderTask has been created and will be available for download to the Encoder
        /// </summary>
        [EnumMember]
        Encoder_QueuedForEncoding = 22,
        /// <summary>
        /// The podcast EncoderTask has been created and will be available for download to the Encoder
        /// </summary>
        [EnumMember]
        Encoder_QueuedForPodcastEncoding = 23,
        /// <summary>
        /// The session is being encoded for podcasting.
        /// </summary>
        [EnumMember]
        Encoder_PodcastEncoding = 24,
        /// <summary>
        /// The session is being prepared for the encoding process
        /// </summary>
        [EnumMember]
        Encoder_PreTranscoding = 25,
        /// <summary>
        /// The session is being encoded and publisher files are being created
        /// </summary>
        [EnumMember]
        Encoder_Encoding = 26,
        /// <summary>
        /// Packager tasks are being generated for the encoded files
        /// </summary>
        [EnumMember]
        Encoder_PostTranscoding = 27,
        /// <summary>
        /// There was a problem with the session and it will be reattempted
        /// </summary>
        [EnumMember]
        Encoder_FailedEncoding = 28,
        /// <summary>
        /// There was an unrecoverable problem with the session - no EncoderClient was able to
        /// encode the given task
        /// </summary>
        [EnumMember]
        Encoder_PermanentFailedEncoding = 41,
        /// <summary>
        /// There was a problem with the podcast task and it will be reattempted
        /// </summary>
        [EnumMember]
        Encoder_FailedPodcastEncoding = 29,
        /// <summary>
        /// There was an unrecoverable problem with the session - no EncoderClient was able to
        /// encode the given task
        /// </summary>
        [EnumMember]
        Encoder_PermanentFailedPodcastEncoding = 42,
        /// <summary>
        /// There was a problem with the encoder itself, the encoder will exit itself after
        /// reporting this back to the server
        /// </summary>
        [EnumMember]
        Encoder_FailedEncoderClient = 43,
        /// <summary>
        /// There was a problem reporting the progress of an encoder job to the AppServer
        /// </summary>
        [EnumMember]
        Encoder_FailedReportJobStatus = 44,
        /// <summary>
        /// There was a problem moving a file from the scratch folder on an encoder to the data store.
        /// </summary>
        [EnumMember]
        Encoder_FailedPublishingFiles = 45,

        /// <summary>
        /// The presentation session has been queued for processing by Unison
        /// </summary>
        [EnumMember]
        Unison_Queued = 30,
        /// <summary>
        /// Unison has begun to process the presentation session
        /// </summary>
        [EnumMember]
        Unison_Processing = 31,
        /// <summary>
        /// There was an error processing the presentation session.  The WCFUnisonLib
        /// will automatically retry the job a few more times to resolve issues which
        /// are not immediately obvious.
        /// </summary>
        [EnumMember]
        Unison_FailedProcessing = 32,
        /// <summary>
        /// Unison has processed the presentation session, and the Packager is generating
        /// web content for the primary stream.
        /// </summary>
        [EnumMember]
        Unison_Packaging = 33,
        /// <summary>
        /// There was an error in packaging the presentation in the Unison job.  This could 
        /// be a corrupt PowerPoint presentation or other package content.  Unison has done
        /// its job, and it is up to the server to determine what to do about the 
        /// issue.
        /// </summary>
        [EnumMember]
        Unison_FailedPackaging = 34,
        /// <summary>
        /// Unison has processed the presentation session and the encode server created at 
        /// least one encoding from the content. It is reuploading to the webserver at this
        /// time.
        /// </summary>
        [EnumMember]
        Unison_Encoding = 35,
        /// <summary>
        /// There was an error the encode server tried to encode files for the active Unison
        /// job.
        /// </summary>
        [EnumMember]
        Unison_FailedEncoding = 36,
        /// <summary>
        /// Unison is uploading new files to the data server 
        /// </summary>
        [EnumMember]
        Unison_Uploading = 37,
        /// <summary>
        /// The presentation session has completed all unison steps.
        /// </summary>
        [EnumMember]
        Unison_Completed = 52,

        /// <summary>
        /// A search document is being updated
        /// </summary>
        [EnumMember]
        Indexing_Update = 46,
        /// <summary>
        /// A search document failed to update
        /// </summary>
        [EnumMember]
        Indexing_FailedUpdate = 47,
        /// <summary>
        /// Adding a file to the search index
        /// </summary>
        [EnumMember]
        Indexing_Add = 48,
        /// <summary>
        /// A file failed to be added.
        /// </summary>
        [EnumMember]
        Indexing_FailedAdd = 49,
        /// <summary>
        /// A file is being deleted from the search index
        /// </summary>
        [EnumMember]
        Indexing_Delete = 50,
        /// <summary>
        /// File deletion failed
        /// </summary>
        [EnumMember]
        Indexing_FailedDelete = 51,

        /// <summary>
        /// A new session copy has begun
        /// </summary>
        [EnumMember]
        CopySession_Started = 100,
        /// <summary>
        /// The session has been copied successfully.
        /// </summary>
        [EnumMember]
        CopySession_Completed = 101,
        /// <summary>
        /// The session copy has failed.
        /// </summary>
        [EnumMember]
        CopySession_Failed = 102,

        /// <summary>
        /// A session export has begun
        /// </summary>
        [EnumMember]
        ExportSession_Started = 130,
        /// <summary>
        /// A short lived session has been exported successfully
        /// </summary>
        [EnumMember]
        ExportSession_Completed = 131,
        /// <summary>
        /// The export to disk has failed.
        /// </summary>
        [EnumMember]
        ExportSession_Failed = 132,

        /// <summary>
        /// Start TabletEncoding task.
        /// </summary>
        [EnumMember]
        TabletEncode_Started = 200,
        /// <summary>
        /// TabletEncoding completed.
        /// </summary>
        [EnumMember]
        TabletEncode_Completed = 201,
        /// <summary>
        /// TabletEncoding failed.
        /// </summary>
        [EnumMember]
        TabletEncode_Failed = 202,

        /// <summary>
        /// Start Transcription task.
        /// </summary>
        [EnumMember]
        Transcription_Started = 300,
        /// <summary>
        /// Transcription completed.
        /// </summary>
        [EnumMember]
        Transcription_Completed = 301,
        /// <summary>
        /// Transcription failed.
        /// </summary>
        [EnumMember]
        Transcription_Failed = 302,

        /// <summary>
        /// Start metadata extraction task.
        /// </summary>
        [EnumMember]
        MetadataExtraction_Started = 400,
        /// <summary>
        /// Metadata extraction completed.
        /// </summary>
        [EnumMember]
        MetadataExtraction_Completed = 401,
        /// <summary>
        /// Metadata extraction failed.
        /// </summary>
        [EnumMember]
        MetadataExtraction_Failed = 402,

        /// <summary>
        /// An update failed.
        /// </summary>
        [EnumMember]
        UpdateTask_Failed = 500,

        /// <summary>
        /// Negative time event found
        /// </summary>
        [EnumMember]
        Packager_NegativeTimeEventFound = 600,
        /// <summary>
        /// A negative time event was ignored
        /// </summary>
        [EnumMember]
        Packager_NegativeTimeEventIgnored = 601,
        /// <summary>
        /// No good thumbnail points were found
        /// </summary>
        [EnumMember]
        Packager_NoThumbnailPointsFound = 602,

        /// <summary>
        /// Encoder task update failed
        /// </summary>
        [EnumMember]
        EncoderTasks_UpdateTaskFailed = 700,
        /// <summary>
        /// Encoder task update failed due to bad DateTime.
        /// </summary>
        [EnumMember]
        EncoderTasks_UpdateTaskFailedBadDateTime = 701,

        /// <summary>
        /// The StreamReaper removed the associated stream from the disk, which means the 
        /// session will be Incomplete if this is the only stream for the session.  
        /// </summary>
        [EnumMember]
        StreamReaper_StreamReaped = 800,
        /// <summary>
        /// The Data Storage Monitor has restored a stream which was previously
        /// reaped.  This is generally the result of the user choosing to go online
        /// with a restored object via the Manager.  
        /// </summary>
        [EnumMember]
        StreamReaper_StreamRestored = 801,

        /// <summary>
        /// Starting bulk provisioning.
        /// </summary>
        [EnumMember]
        BulkProvisioning_Started = 900,
        /// <summary>
        /// Bulk provisioning succeeded.
        /// </summary>
        [EnumMember]
        BulkProvisioning_Completed = 901,
        /// <summary>
        /// Bulk provisioning failed.
        /// </summary>
        [EnumMember]
        BulkProvisioning_Failed = 902,
    };
}
