namespace Talmevel.Server.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Talmevel.Shared;
    using Talmevel.Shared.ObjectModel.V1;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
    using Talmevel.Data;
    using Talmevel.Media;


    /// <summary>
    /// A single unison result from Unison, including everything necessary to actually add it to the
    /// database after a call to GetUnisonResult or GetUnisonResults.
    /// Modeled after EncoderTask.
    /// </summary>
    [DataContract]
    public class UnisonResult
    {
        /// <summary>
        /// List of files output by Unison.  Each is returned as the path on the data server.
        /// </summary>
        [DataMember]
        public List<string> DataServerOutputFiles { get; set; }
        /// <summary>
        /// List of files output by Unison, pre-processed for the web server.
        /// </summary>
        [DataMember]
        public List<string> WebServerOutputFiles { get; set; }
    }

    /// <summary>
    /// A UnisonResult from an encode job, containing information used to populate fields in the EncoderTask table.
    /// </summary>
    [DataContract]
    public class UnisonEncodeResult : UnisonResult
    {
        /// <summary>
        /// Duration of the encoded media
        /// </summary>
        [DataMember]
        public double Duration { get; set; }
        /// <summary>
        /// User-defined tag that Core passes to Unison during encode jobs when FileType is
        /// TabletPackage.
        /// </summary>
        [DataMember]
        public string Tag { get; set; }
        /// <summary>
        /// Event target ID for the thumbnail event target, nulled if it does not exist.
        /// </summary>
        [DataMember]
        public Guid? ThumbnailEventTarget { get; set; }
        /// <summary>
        /// Thumbnails for this delivery.
        /// </summary>
        [DataMember]
        public UnisonThumbnail[] Thumbnails { get; set; }
    }

    /// <summary>
    /// A UnisonResult from a package job, containing information used to populate fields in the PackagerTask table.
    /// </summary>
    [DataContract]
    public class UnisonPackageResult : UnisonResult
    {
        /// <summary>
        /// PackagerEventTarget that was returned from Unison
        /// </summary>
        [DataMember]
        public PackagerEventTarget PackagerEventTarget { get; set; }
    }

#if OLDER_COPIES // 007's older copies of EncoderTask, PackagerTask, PackagerEventTarget and PackagerEvent: the build takes one copy of each (README, "Files left out of the build")
    /// <summary>
    /// Encoding task
    /// </summary>
    [DataContract]
    public class EncoderTask
    {
        /// <summary>
        /// ID of the delivery
        /// </summary>
        [DataMember]
        public int DeliveryID;

        /// <summary>
        /// Public ID of the delivery
        /// </summary>
        [DataMember]
        public Guid DeliveryPublicID;
		/// <summary>
		/// Output file ID
		/// </summary>
		[DataMember]
		public Guid DeliveryFileID;
        /// <summary>
        /// Public ID of the parent session in which the delivery resides
        /// </summary>
        [DataMember]
        public Guid ParentSessionPublicID;
        /// <summary>
        /// All of the files already encoded for this delivery
        /// </summary>
        [DataMember]
        public TimelineElement[] TimelineElements;
        /// <summary>
        /// Most recent modification time of the delivery
        /// </summary>
        [DataMember]
        public DateTime ModificationTime;
        /// <summary>
        /// UTC time that EncoderTask was issued.  Set on server to maintain synchronized clocks.
        /// </summary>
        [DataMember]
        public DateTime EncoderTaskIssued;
        /// <summary>
        /// Current encoder task state
        /// </summary>
        [DataMember]
        public EncoderState EncoderState;
        /// <summary>
        /// The outputs that Talmevel is expecting
        /// </summary>
        [DataMember]
        public List<MediaFileType> OutputTypes;
        /// <summary>
        /// Specific tasks for podcast video.
        /// </summary>
        [DataMember]
        public VideoPodcastSettings VideoPodcastSettings;
        /// <summary>
        /// Indicates this task has already failed on an encoder once.
        /// </summary>
        [DataMember]
        public bool FailedOnce;
        /// <summary>
        /// True if the job was processed by Unison.
        /// </summary>
        [DataMember]
        public bool IsUnisonTask;
        /// <summary>
        /// Allow slides and secondary sources to share segments.
        /// </summary>
        [DataMember]
        public bool AllowSlidesAndSecondaryInSameSegment;
        /// <summary>
        /// Service tracking ID, used to identify unique services an encode task passes through, NULL for legacy compatibility
        /// </summary>
        [DataMember]
        public Guid? ServiceTaskTrackingID;
        /// <summary>
        /// Service task ID, used to group service tasks together.
        /// </summary>
        [DataMember]
        public int? ServiceTaskID;
        /// <summary>
        /// Content store arguments associated with this task
        /// </summary>
        [DataMember]
        public Dictionary<Guid, ContentStoreArguments> ContentStoreArguments;
        /// <summary>
        /// The media files associated with this task
        /// Must be paired with ContentStoreArguments
        /// Currently only set for moved/copied original files
        /// </summary>
        [DataMember]
        public MediaFile[] MediaFiles;

        /// <summary>
        /// Enables Media Foundation transcoding for this task. As a DataMember it crosses the wire,
        /// so an older peer that lacks the member reads it as false rather than failing to
        /// deserialize.
        /// </summary>
        [DataMember]
        public bool MFTranscodingEnabled;
        /// <summary>
        /// Minimum bits per second for the primary video's multi-bitrate streams. An int DataMember
        /// that is absent on the wire deserializes as 0, so the reader has to be able to tell "no
        /// override" apart from a real value.
        /// </summary>
        [DataMember]
        public int MBRPrimaryVideoMinBPSOverride;
        /// <summary>
        /// Minimum pixel count for the primary video's multi-bitrate streams. The same
        /// zero-when-absent rule as the bitrate override applies.
        /// </summary>
        [DataMember]
        public int MBRPrimaryVideoMinPixelsOverride;
        /// <summary>
        /// Number of multi-bitrate streams for the primary video. A default of 0 is
        /// indistinguishable from an explicit request for zero streams, so the reader decides what
        /// 0 means.
        /// </summary>
        [DataMember]
        public int MBRPrimaryVideoStreamCountOverride;
        /// <summary>
        /// Minimum bits per second for the secondary video's multi-bitrate streams. This mirrors
        /// the primary override and takes 0 when unset.
        /// </summary>
        [DataMember]
        public int MBRSecondaryVideoMinBPSOverride;
        /// <summary>
        /// Minimum pixel count for the secondary video's multi-bitrate streams. This mirrors the
        /// primary override and takes 0 when unset.
        /// </summary>
        [DataMember]
        public int MBRSecondaryVideoMinPixelsOverride;
        /// <summary>
        /// Number of multi-bitrate streams for the secondary video. These six override fields are
        /// independent, so setting one leaves the others at their own values.
        /// </summary>
        [DataMember]
        public int MBRSecondaryVideoStreamCountOverride;
    }

    /// <summary>
    /// Expresses a packaging/thumbnailing task
    /// </summary>
    [DataContract]
    public class PackagerTask
    {
        /// <summary>
        /// Session ID
        /// </summary>
        [DataMember]
        public int SessionID;
        /// <summary>
        /// Session Public ID
        /// </summary>
        [DataMember]
        public Guid SessionPublicID;
        /// <summary>
        /// Flag for if the session has been packaged before
        /// </summary>
        [DataMember]
        public bool IsPackaged;
        /// <summary>
        /// Event Targets for this session
        /// </summary>
        [DataMember]
        public PackagerEventTarget[] EventTargets;
        /// <summary>
        /// All of the 'primary' streams associated with this session when last updated
        /// </summary>
        [DataMember]
        public SimpleStream[] PrimaryStreams;
        /// <summary>
        /// All of the 'media' streams associated with this session when last updated
        /// </summary>
        [DataMember]
        public MediaStream[] MediaStreams;
        /// <summary>
        /// The most recent modification time of the source stream (the first timeline element)
        /// </summary>
        [DataMember]
        public DateTime? ModificationTime;
		/// <summary>
		/// Flag for if the session has failed before
		/// </summary>
		[DataMember]
		public bool FailedOnce;
        /// <summary>
        /// Args from the content store that are needed by the packager
        /// </summary>
        [DataMember]
        public ContentStoreArguments ContentStoreArguments;
    }

    /// <summary>
    /// An object to pass information to the Packager about the event target being packaged
    /// </summary>
    [DataContract]
    public class PackagerEventTarget
    {
        /// <summary>
        /// The id of the event target
        /// </summary>
        [DataMember]
        public int ID;
        /// <summary>
        /// The public id of the event target
        /// </summary>
        [DataMember]
        public Guid PublicID;
        /// <summary>
        /// Type of the event target
        /// </summary>
        [DataMember]
        public EventTargetType Type;
        /// <summary>
        /// Where to put images
        /// </summary>
        [DataMember]
        public string ImageFolder;
        /// <summary>
        /// Filename for the event target
        /// </summary>
        [DataMember]
        public string FilePath;
        /// <summary>
        /// Where to put thumbnails
        /// </summary>
        [DataMember]
        public string ThumbFolder;
        /// <summary>
        /// Collection of any events in this session
        /// </summary>
        [DataMember]
        public PackagerEvent[] Events;
        /// <summary>
        /// Whether this event target has been packaged at least once
        /// </summary>
        [DataMember]
        public bool IsPackaged;
        /// <summary>
        /// The ID of the delivery's stream
        /// </summary>
        [DataMember]
        public Guid? StreamID;
        /// <summary>
        /// The content store args associated with the session being packaged
        /// </summary>
        [DataMember]
        public ContentStoreArguments ContentStoreArguments;
        /// <summary>
        /// Indicates whether the task was processed by Unison or by the legacy packager.
        /// Not a DataMember.
        /// </summary>
        public bool IsUnisonJob = false;
   }

    /// <summary>
    /// An object to pass information to the packager about individual events in an event target
    /// </summary>
    [DataContract]
    public class PackagerEvent
    {
        /// <summary>
        /// The ID associated with the event
        /// </summary>
        [DataMember]
        public int ID;
        /// <summary>
        /// The sequence of the event
        /// </summary>
        [DataMember]
        public int SequenceNumber;
        /// <summary>
        /// The time in seconds of this event (-1 if just a caption)
        /// </summary>
        [DataMember]
        public double Time;
        /// <summary>
        /// Any caption text associated with this event
        /// </summary>
        [DataMember]
        public string Caption;
        /// <summary>
        /// Any data associated with this event
        /// </summary>
        [DataMember]
        public string Data;
   }
#endif

    #region Service Interface

    /// <summary>
    /// Information and methods for the encoding service
    /// </summary>
    [ServiceContract]
    [ServiceKnownType("GetKnownTypes", typeof(TalmevelObjects))]
    public interface IEncoderTasksService {
        /// <summary>
        /// Get all encoding tasks
        /// </summary>
        /// <param name="machineInfo">The machine requesting the tasks</param>
        /// <returns>Encoding tasks</returns>
        [OperationContract]
        EncoderTask[] GetEncoderTasks(MachineInfo machineInfo);

        /// <summary>
        /// Update an encoding task
        /// </summary>
        /// <param name="pTask">The task information being updated</param>
        /// <param name="encodeResult">The result of this encoding task</param>
        /// <param name="strMessage">Any message from the encode</param>
        /// <param name="guNewFileID">ID of the newly generated .wmv file</param>
        /// <param name="newModificationTime">The new modification time of the delivery when the task was completed</param>
        /// <param name="newEncoderTaskIssued">The new EncoderTaskIssued time</param>
        /// <returns>True if the task has been updated, else false</returns>
        [OperationContract]
        bool UpdateEncoderTask(EncoderTask pTask, EncoderState encodeResult, string strMessage, Guid guNewFileID, out DateTime newModificationTime, out DateTime newEncoderTaskIssued);

		/// <summary>
		/// Get all encoding task ids
		/// </summary>
		/// <param name="machineInfo">The machine requesting the tasks</param>
		/// <returns>Encoding Task IDs</returns>
		[OperationContract]
		Guid[] GetEncoderTaskIds(MachineInfo machineInfo);

		/// <summary>
		/// Gets a specific encoder task
		/// </summary>
		/// <param name="encoderTaskId">Encoder Task Id</param>
		/// <param name="machineInfo">Machine Making Request</param>
		/// <returns>Encoder Task requested</returns>
		[OperationContract]
		EncoderTask GetEncoderTask( MachineInfo machineInfo, Guid encoderTaskId );

        /// <summary>
        /// Gets the available media files and their properties for an existing delivery
        /// </summary>
        /// <param name="deliveryPublicId">delivery id</param>
        /// <returns><see cref="MediaFile"/></returns>
        [OperationContract]
        MediaFile[] GetMediaFiles( Guid deliveryPublicId );
    }

    /// <summary>
    /// Methods for the Packager service
    /// </summary>
    [ServiceContract]
    [ServiceKnownType("GetKnownTypes", typeof(TalmevelObjects))]
    public interface IPackagerTasksService {
        /// <summary>
        /// Gets all of the tasks available on the server
        /// </summary>
        /// <param name="machineInfo">Where the request is coming from</param>
        /// <returns>Array of PackagerTasks</returns>
        [OperationContract]
        PackagerTask[] GetPackagerTasks(MachineInfo machineInfo);

		/// <summary>
		/// Gets all of the ids of task available on the server
		/// </summary>
		/// <param name="machineInfo">Where the request is coming from</param>
		/// <returns>guid array of task ids</returns>
		[OperationContract]
		Guid[] GetPackagerTaskIds( MachineInfo machineInfo );

		/// <summary>
		/// Gets a specific packager task
		/// </summary>
		/// <param name="packagerTaskId">Packager to get task from</param>
		/// <param name="machineInfo">Machine Requesting Task</param>
		/// <returns>Packager task</returns>
		[OperationContract]
		PackagerTask GetPackagerTask( MachineInfo machineInfo, Guid packagerTaskId );

        /// <summary>
        /// Updates a packaging job
        /// </summary>
        /// <param name="pPackagerTask">Task providing information on the source/targets for packaging</param>
        /// <param name="ePackagerState">State of the task after packaging</param>
        /// <param name="strMessage">Any information about what occurred</param>
        /// <param name="newModificationTime">The new modification time of the delivery when the task was completed</param>
        /// <returns>True if task exists, else false</returns>
        [OperationContract]
        bool SetPackagingStatus(PackagerTask pPackagerTask, PackagerState ePackagerState, string strMessage, out DateTime? newModificationTime);
    }

    #endregion
}
