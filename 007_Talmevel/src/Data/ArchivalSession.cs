using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Data
{
    /// <summary>
    /// Archival version of data, always used to transfer.
    /// </summary>
    [DataContract]
    public class ArchivalSession : VersionableContract
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="publicId">Public id of this session</param>
        public ArchivalSession(Guid publicId)
        {
            // Only the public id is set here; every other member keeps its default, so lists such
            // as Deliveries and Streams stay null until assigned.
            PublicID = publicId;
        }

        /// <summary>
        /// New constructor to discover with ReSharper.
        /// </summary>
        public ArchivalSession(
            int id,
            Guid sessionGroupId,
            Guid userId,
            bool isStarted,
            bool isEnded,
            bool isPackaged,
            bool isMediaPackaged,
            bool isSlidePackaged,
            string description,
            string _abstract,
            PackagerState packageResult,
            Guid publicId,
            bool isBroadcast,
            long frontendStorageFootprint,
            long backendStorageFootprint,
            DateTime? modificationTime,
            bool hasArchivedActivityLogs,
            bool hasArchivedJobs,
            bool hasRecorderEverStarted,
            bool hasArchivedOperationsRecord,
            List<ArchivalDelivery> deliveries,
            List<ArchivalStream> streams,
            List<ArchivalEventTarget> eventTargets,
            List<ArchivalQuestionList> questionLists,
            ContentStoreArgumentsWithoutPassword contentStoreArguments,
            double? creationTime,
            double? scheduledStartTime,
            Talmevel.Data.Core.Models.PlayableObjectType? playableObjectType,
            Talmevel.Data.Core.Models.LifeCycleState lifeCycleState,
            Talmevel.Data.Core.Models.HydrationStatus viewerEditorDehydrationStatus,
            DateTime? viewerEditorDehydrationStatusChangeDate,
            Talmevel.Data.Core.Models.HydrationStatus? hlsPodcastDehydrationStatus,
            DateTime? hlsPodcastDehydrationStatusChangeDate,
            Talmevel.Data.Core.Models.HydrationStatus? editorDehydrationStatus,
            DateTime? editorDehydrationStatusChangeDate,
            Talmevel.Data.Core.Models.HydrationStatus? renditionDehydrationStatus,
            DateTime? renditionDehydrationStatusChangeDate,
            Talmevel.Data.Core.Models.HydrationStatus? podcastDehydrationStatus,
            DateTime? podcastDehydrationStatusChangeDate,
            Guid? copiedFromSessionPublicId,
            bool? filesCopied,
            int? lowerBitratePurgeState,
            ArchivalStorageStatus? dataArchivalStorageStatus,
            Talmevel.Data.Core.Models.HydrationStatus? archiveDehydrationStatus,
            Guid? dataArchiveFileId,
            DateTime? dataArchiveChangeDate,
            Talmevel.Storage.ContentStore.Common.StorageClass? dataArchiveStorageClass,
            DateTime? archiveDehydrationStatusChangeDate,
            DateTime? lastDataStorageAccessTime
            )
        {
            ID = id;
            SessionGroupID = sessionGroupId;
            UserID = userId;
            IsStarted = isStarted;
            IsEnded = isEnded;
            IsPackaged = isPackaged;
            IsMediaPackaged = isMediaPackaged;
            IsSlidePackaged = isSlidePackaged;
            Description = description;
            Abstract = _abstract;
            PackageResult = packageResult;
            PublicID = publicId;
            IsBroadcast = isBroadcast;
            FrontendStorageFootprint = frontendStorageFootprint;
            BackendStorageFootprint = backendStorageFootprint;
            ModificationTime = modificationTime;
            HasArchivedActivityLogs = hasArchivedActivityLogs;
            HasArchivedJobs = hasArchivedJobs;
            HasRecorderEverStarted = hasRecorderEverStarted;
            HasArchivedOperationsRecord = hasArchivedOperationsRecord;
            // The list references are stored as given, so the session shares them with the caller
            // and later changes on either side show up in both.
            Deliveries = deliveries;
            Streams = streams;
            EventTargets = eventTargets;
            QuestionLists = questionLists;
            ContentStoreArguments = contentStoreArguments;
            CreationTime = creationTime;
            ScheduledStartTime = scheduledStartTime;
            PlayableObjectType = playableObjectType;
            LifeCycleState = lifeCycleState;
            // This goes through the property that writes the obsolete HydrationStatus field, which
            // is the member actually serialized for this status.
            ViewerEditorDehydrationStatus = viewerEditorDehydrationStatus;
            ViewerEditorDehydrationStatusChangeDate = viewerEditorDehydrationStatusChangeDate;
            HlsPodcastDehydrationStatus = hlsPodcastDehydrationStatus;
            HlsPodcastDehydrationStatusChangeDate = hlsPodcastDehydrationStatusChangeDate;
            EditorDehydrationStatus = editorDehydrationStatus;
            EditorDehydrationStatusChangeDate = editorDehydrationStatusChangeDate;
            RenditionDehydrationStatus = renditionDehydrationStatus;
            RenditionDehydrationStatusChangeDate = renditionDehydrationStatusChangeDate;
            PodcastDehydrationStatus = podcastDehydrationStatus;
            PodcastDehydrationStatusChangeDate = podcastDehydrationStatusChangeDate;
            CopiedFromSessionPublicId = copiedFromSessionPublicId;
            FilesCopied = filesCopied;
            LowerBitratePurgeState = lowerBitratePurgeState;
            DataArchivalStorageStatus = dataArchivalStorageStatus;
            DataArchiveFileId = dataArchiveFileId;
            DataArchiveChangeDate = dataArchiveChangeDate;
            DataArchiveStorageClass = dataArchiveStorageClass;
            // BillableStreams has no constructor parameter and stays null after this constructor
            // runs.
            ArchiveDehydrationStatusChangeDate = archiveDehydrationStatusChangeDate;
            ArchiveDehydrationStatus = archiveDehydrationStatus;
            LastDataStorageAccessTime = lastDataStorageAccessTime;
        }

        ///<summary>
        ///Session AID
        ///</summary>
        [DataMember]
        public int ID { get; set; }

        ///<summary>
        ///Session group AID
        ///</summary>
        [DataMember]
        public Guid SessionGroupID { get; set; }

        ///<summary>
        ///User AID
        ///</summary>
        [DataMember]
        public Guid UserID { get; set; }

        ///<summary>
        ///Whether the session has started being recorded
        ///</summary>
        [DataMember]
        public bool IsStarted { get; set; }

        ///<summary>
        ///Whether the session has finished being recorded
        ///</summary>
        [DataMember]
        public bool IsEnded { get; set; }

        /// <summary>
        /// Whether the session has been packaged
        /// </summary>
        [DataMember]
        public bool IsPackaged { get; set; }

        /// <summary>
        /// Whether the media for the session has been packaged
        /// </summary>
        [DataMember]
        public bool? IsMediaPackaged { get; set; }

        /// <summary>
        /// Whether the slides for the session has been packaged
        /// </summary>
        [DataMember]
        public bool? IsSlidePackaged { get; set; }

        ///<summary>
        ///Description of the session
        ///</summary>
        [DataMember]
        public string Description { get; set; }

        ///<summary>
        ///Abstract about the session
        ///</summary>
        [DataMember]
        public string Abstract { get; set; }

        /// <summary>
        /// The status of the last packager run for this recording.
        /// </summary>
        [DataMember]
        public PackagerState PackageResult { get; set; }

        ///<summary>
        ///The AID for this session outside of the data layer. This is used as the private name.
        ///</summary>
        [DataMember]
        public Guid PublicID { get; set; }

        /// <summary>
        /// if true, this session is broadcast, meaning it will be automatically placed
        /// in the permitted folders, and its logs will be placed in all of its deliveries
        /// and registered folders.
        /// </summary>
        [DataMember]
        public bool IsBroadcast { get; set; }

        /// <summary>
        /// Stored as long, as the constructor takes it, so footprints past two gigabytes stay whole.
        /// </summary>
        [DataMember]
        public long FrontendStorageFootprint { get; set; }

        [DataMember]
        public long BackendStorageFootprint { get; set; }

        /// <summary>
        /// Null when no modification time was supplied.
        /// </summary>
        [DataMember]
        public DateTime? ModificationTime { get; set; }

        /// <summary>
        /// True if we've moved this session's activity log into BLOBs.
        /// </summary>
        [DataMember]
        public bool HasArchivedActivityLogs { get; set; }

        /// <summary>
        /// True if we've moved this session's job list to BLOBs.
        /// </summary>
        [DataMember]
        public bool HasArchivedJobs { get; set; }

        /// <summary>
        /// True if this session's recorder has ever started, this is set to true when the recorder
        /// reports to the web client
        /// </summary>
        [DataMember]
        public bool HasRecorderEverStarted { get; set; }

        /// <summary>
        /// True if this session's operations record has been archived to the backend.
        /// </summary>
        [DataMember]
        public bool HasArchivedOperationsRecord { get; set; }

        /// <summary>
        /// Null unless assigned by the full constructor or by deserialization; consumers should
        /// check before enumerating.
        /// </summary>
        [DataMember]
        public List<ArchivalDelivery> Deliveries { get; set; }

        [DataMember]
        public List<ArchivalStream> Streams { get; set; }

        /// <summary>
        /// Keyed by Guid; the full constructor never sets this, so it is only populated by callers
        /// or by deserialization.
        /// </summary>
        [DataMember]
        public Dictionary<Guid, ArchivalBillableStream> BillableStreams { get; set; }

        [DataMember]
        public List<ArchivalEventTarget> EventTargets { get; set; }

        [DataMember]
        public List<ArchivalQuestionList> QuestionLists { get; set; }

        /// <summary>
        /// DataMember for StorageArguments
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments;

        /// <summary>
        /// The unix timestamp of the session's creation time
        /// </summary>
        [DataMember(IsRequired = false)]
        public double? CreationTime;

        /// <summary>
        /// The scheduled start time for the session. This will be null if the session wasn't scheduled or if the scheduled recording was canceled
        /// </summary>
        [DataMember]
        public double? ScheduledStartTime;

        /// <summary>
        /// The type for the playable object the session was uploaded as.
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.PlayableObjectType? PlayableObjectType;

        /// <summary>
        /// The current scheduled lifecycle state for the session
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.LifeCycleState LifeCycleState;

        /// <summary>
        /// Indicates whether the session is dehydrated or not.
        ///
        /// Valid values:
        /// Hydrated = 0,             Finished converting all files for viewing and editing.
        /// Dehydrating = 1,          Currently dehydrating this session.
        /// Hydrating = 2,            Currently hydrating this session.
        /// Dehydrated = 3,           Finished dehydration for viewing and editing.
        /// Ignorable = 4,            This session is probably dead/never-started (less literally, scanner can never dehydrate this session).
        /// MediaDehydrated = 5,      Only the "editor" files are dehydrated while all other files are still hydrated.
        /// HlsPodcastDehydrated = 6  Only the "podcast" files are dehydrated while all other files are still hydrated.
        /// </summary>
        [Obsolete("HydrationStatus is ambiguous and has been deprecated. Use ViewerEditorDehydrationStatus instead")]
        [DataMember]
        public Talmevel.Data.Core.Models.HydrationStatus HydrationStatus;

        /// <summary>
        /// Not a data member itself; it reads and writes the obsolete HydrationStatus field, so the
        /// value goes over the wire under that field's name and both names always agree.
        /// </summary>
        public Talmevel.Data.Core.Models.HydrationStatus ViewerEditorDehydrationStatus { get { return HydrationStatus; } set { HydrationStatus = value; } }

        /// <summary>
        /// This field has no DataMember attribute, so it is not serialized and is lost on any
        /// transfer; only the in-process value survives.
        /// </summary>
        public DateTime? ViewerEditorDehydrationStatusChangeDate;

        /// <summary>
        /// Indicates whether the PodcastAdaptiveHls is dehydrated or not.
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.HydrationStatus? HlsPodcastDehydrationStatus;

        /// <summary>
        /// Date of the last hls podcast dehydration status change.
        /// </summary>
        [DataMember]
        public DateTime? HlsPodcastDehydrationStatusChangeDate;

        /// <summary>
        /// Indicates whether the podcast streaming mp4 is dehydrated
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.HydrationStatus? EditorDehydrationStatus;

        /// <summary>
        /// Date of the last media dehydration status change.
        /// </summary>
        [DataMember]
        public DateTime? EditorDehydrationStatusChangeDate;

        /// <summary>
        /// Indicates whether the renditions mp4 is dehydrated
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.HydrationStatus? RenditionDehydrationStatus;

        /// <summary>
        /// Date of the last media dehydration status change.
        /// </summary>
        [DataMember]
        public DateTime? RenditionDehydrationStatusChangeDate;

        /// <summary>
        /// Indicates whether the podcast files and streams are dehydrated
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.HydrationStatus? PodcastDehydrationStatus;

        /// <summary>
        /// Date of the last podcast dehydration status change.
        /// </summary>
        [DataMember]
        public DateTime? PodcastDehydrationStatusChangeDate;

        /// <summary>
        /// If this is a copied session, and we are copying from a different site, this is the
        /// public id of the original copy source session.
        /// </summary>
        [DataMember]
        public Guid? CopiedFromSessionPublicId { get; set; }

        /// <summary>
        /// When this value is false while the session is copying on cutover scanner may finish the copy before
        /// finishing moving the session files while site is in read only mode and this can result in an in process
        /// file move stalling or being permanently aborted
        /// </summary>
        [DataMember]
        public bool? FilesCopied { get; set; }

        /// <summary>
        /// This is currently not used and just here to make it easier to add this functionality in the future
        /// 0 - Delivery group membership has not been set
        /// 1 - Lower bitrates are not allowed for any recordings in group
        /// 2 - Lower bitrates are allowed for all recordings in group
        /// 3 - Lower bitrates are purged
        /// </summary>
        [DataMember]
        public int? LowerBitratePurgeState { get; set; }

        /// <summary>
        /// [DEPRECATED PROPERTY] Current archival status of this session's files.
        ///
        /// An important distinction of this property from the normal hydration status is
        /// that there is an archival state for the thumbnail files, as opposed to the hydration
        /// status property of these sessions which doesn't treat thumbnails as dehydratable.
        ///
        /// DeleteRequested leases are prevented from taking an session unless they also have aquired its lease.
        ///
        /// Valid values:
        ///  0 Normal - The session has been completely hydrated for both streaming and thumbnail files.
        ///  1 DeleteRequested - The session is being made ready for deletion. Deletions must first wait for ongoing processing to finish, and then eventually delete the session.
        /// </summary>
        [DataMember]
        public ArchivalStorageStatus? DataArchivalStorageStatus { get; set; }

        /// <summary>
        /// The id for the metadata file for this sesion, uploaded to blob storage
        /// </summary>
        [DataMember]
        public Guid? DataArchiveFileId { get; set; }

        /// <summary>
        /// If the archive change date is for the most recent archive, then the file has already been archived.
        /// The archive date tells us the time of the most recent archive, which can be compared to the record log's
        /// timestamp to see if the record log has been updated since the most recent archive.
        /// </summary>
        [DataMember]
        public DateTime? DataArchiveChangeDate { get; set; }

        /// <summary>
        /// Storage class a session has been archived to.
        /// </summary>
        [DataMember]
        public Talmevel.Storage.ContentStore.Common.StorageClass? DataArchiveStorageClass { get; set; }

        /// <summary>
        /// Track dehydration status of data files on this session. 
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.HydrationStatus? ArchiveDehydrationStatus { get; set; }

        /// <summary>
        /// Date of the last data archive dehydration status change.
        /// </summary>
        [DataMember]
        public DateTime? ArchiveDehydrationStatusChangeDate { get; set; }

        /// <summary>
        /// Indicates the last time the Data Hydrate page visited this session.
        /// </summary>
        [DataMember]
        public DateTime? LastDataStorageAccessTime { get; set; }
    }
}
