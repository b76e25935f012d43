/*
 * Models a media stream as a data contract and implements IStream, adding behaviour on top of its
 * field pass-throughs. GetFileId picks which Guid names the stream's files: the source stream's ID
 * while a copy is pending, otherwise its own PublicID. ComputeEditFilename and EditFilename pass
 * that ID, the primary or secondary distinction, the tag and the viewer media type to
 * FileLocations to build an edit file name. SessionId, SessionFileId and VirtualDirectory read
 * through to the extended properties. SetViewerMediaFileType also marks the session's rendition as
 * hydrated when a type is supplied.
 */
namespace Talmevel.Data.Core.Models
{
    using System;

    using System.Runtime.Serialization;

    using Talmevel.Data.Core.Models;
    using Talmevel.Shared;
    using Talmevel.Shared.Locations;

    /// <summary>
    /// Contract names come from the private field names, so renaming a field changes the serialized
    /// form.
    /// </summary>
    [DataContract]

    public class Stream : IStream
    {
        [DataMember]
        private StreamType _streamTypeID;
        [DataMember]
        private double? _startTime;
        [DataMember]
        private double? _endTime;
        [DataMember]
        private string _tag;
        [DataMember]
        private Guid _publicID;
        [DataMember]
        private BroadcastType _broadcastType;
        [DataMember]
        private UploadState _state;
        [DataMember]
        private long _archivalBytesTotal;
        [DataMember]
        private long _archivalBytesVerified;
        [DataMember]
        private MediaFileType? _ViewerMediaFileType;
        [DataMember]
        private MediaFileType _SourceMediaFileType;
        [DataMember]
        private bool? _IsFinalized;
        [DataMember]
        private MediaFileType? _EditMediaFileType;
        [DataMember]
        private string _Name;
        [DataMember]
        private LifeCycleState _LifeCycleState;
        [DataMember]
        private DateTime? _LifeCycleStateChangeDate;
        [DataMember]
        private MediaVRType _MediaVRType;
        /// <summary>
        /// The copy and cleanup flags are bool?, and GetFileId relies on null being different from
        /// false.
        /// </summary>
        [DataMember]
        private bool? _LowerBitratePurged;
        [DataMember]
        private Guid? _CopiedFromStreamPublicId;
        [DataMember]
        private bool? _FilesCopied;
        [DataMember]
        private bool? _UnisonCacheDeleted;
        [DataMember]
        private bool? _NormalizeVolume;

        /// <summary>
        /// Internal data related to data, persistence, etc.  It could disappear in a future release, so don't write code depending on it.
        /// </summary>
        [DataMember]
        private StreamExtendedProperties extendedProperties = new StreamExtendedProperties();

        public StreamExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }

        public StreamType StreamType
        {
            get
            {
                return this._streamTypeID;
            }
            set
            {
                this._streamTypeID = value;
            }
        }

        public double? StartTime
        {
            get
            {
                return this._startTime;
            }
            set
            {
                this._startTime = value;
            }
        }

        public double? EndTime
        {
            get
            {
                return this._endTime;
            }
            set
            {
                this._endTime = value;
            }
        }

        public string Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }

        public Guid PublicID
        {
            get
            {
                return this._publicID;
            }
            set
            {
                this._publicID = value;
            }
        }

        public BroadcastType BroadcastType
        {
            get
            {
                return this._broadcastType;
            }
            set
            {
                this._broadcastType = value;
            }
        }

        public UploadState State
        {
            get { return this._state; }
            set { this._state = value; }
        }

        public long ArchivalBytesTotal
        {
            get { return this._archivalBytesTotal; }
            set { this._archivalBytesTotal = value; }
        }

        public long ArchivalBytesVerified
        {
            get { return this._archivalBytesVerified; }
            set { this._archivalBytesVerified = value; }
        }

        public MediaFileType? ViewerMediaFileType
        {
            get { return this._ViewerMediaFileType; }
            set { this._ViewerMediaFileType = value; }
        }

        public MediaFileType SourceMediaFileType
        {
            get { return this._SourceMediaFileType; }
            set { this._SourceMediaFileType = value; }
        }

        public bool? IsFinalized
        {
            get { return this._IsFinalized; }
            set { this._IsFinalized = value; }
        }

        public MediaFileType? EditMediaFileType
        {
            get { return this._EditMediaFileType; }
            set { this._EditMediaFileType = value; }
        }

        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        public LifeCycleState LifeCycleState
        {
            get { return this._LifeCycleState; }
            set { this._LifeCycleState = value; }
        }

        /// <summary>
        /// Null stays null, and an Unspecified Kind is relabelled as UTC on both set and get while
        /// keeping the ticks. So 23:00 Unspecified reads back as 23:00 Utc even when
        /// deserialization filled the field.
        /// </summary>
        public DateTime? LifeCycleStateChangeDate
        {
            get
            {
                if (this._LifeCycleStateChangeDate.HasValue && this._LifeCycleStateChangeDate.Value.Kind == DateTimeKind.Unspecified)
                {
                    this._LifeCycleStateChangeDate = DateTime.SpecifyKind(this._LifeCycleStateChangeDate.Value, DateTimeKind.Utc);
                }
                return this._LifeCycleStateChangeDate;
            }
            set
            {
                this._LifeCycleStateChangeDate = value;
                if (this._LifeCycleStateChangeDate.HasValue && this._LifeCycleStateChangeDate.Value.Kind == DateTimeKind.Unspecified)
                {
                    this._LifeCycleStateChangeDate = DateTime.SpecifyKind(this._LifeCycleStateChangeDate.Value, DateTimeKind.Utc);
                }
            }
        }

        public MediaVRType MediaVRType
        {
            get { return this._MediaVRType; }
            set { this._MediaVRType = value; }
        }

        public bool? LowerBitratePurged
        {
            get { return this._LowerBitratePurged; }
            set { this._LowerBitratePurged = value; }
        }

        public Guid? CopiedFromStreamPublicId
        {
            get { return this._CopiedFromStreamPublicId; }
            set { this._CopiedFromStreamPublicId = value; }
        }

        public bool? FilesCopied
        {
            get { return this._FilesCopied; }
            set { this._FilesCopied = value; }
        }

        public bool? UnisonCacheDeleted
        {
            get { return this._UnisonCacheDeleted; }
            set { this._UnisonCacheDeleted = value; }
        }

        public bool? NormalizeVolume
        {
            get { return this._NormalizeVolume; }
            set { this._NormalizeVolume = value; }
        }

        /// <summary>
        /// Unlike the empty extended types in sibling models, these members are marked DataMember
        /// and are serialized with the stream.
        /// </summary>
        [DataContract]
        public class StreamExtendedProperties
        {
            [DataMember]
            public Guid SessionId { get; set; }
            [DataMember]
            public Guid SessionFileId { get; set; }
            [DataMember]
            public EventTarget ThumbnailEventTarget { get; set; }
            /// <summary>
            /// Serialized together with the ThumbnailEventTarget beside it.
            /// </summary>
            [DataMember]
            public Guid ThumbnailEventTargetFileId { get; set; }
            [DataMember]
            public ContentStore ContentStore { get; set; }
            [DataMember]
            public string EditorUrl { get; set; }
            [DataMember]
            public string EditorHttpUrl { get; set; }
            [DataMember]
            public string ThumbnailUrlBase { get; set; }
        }

        /// <summary>
        /// The session is updated first, and only when a value is supplied. Passing null clears
        /// ViewerMediaFileType but leaves the session's rendition hydration status as it was.
        /// </summary>
        public void SetViewerMediaFileType(Session session, MediaFileType? viewerMediaFileType)
        {
            if (viewerMediaFileType.HasValue)
            {
                session.SetRenditionHydrationStatus(HydrationStatus.Hydrated);
            }
            this.ViewerMediaFileType = viewerMediaFileType;
        }

        /// <summary>
        /// True only for StreamType.Primary; every other stream type takes the secondary path in
        /// ComputeEditFilename.
        /// </summary>
        public bool IsPrimary
        {
            get
            {
                return this.StreamType == StreamType.Primary;
            }
        }

        /// <summary>
        /// Uses the copied-from stream's ID only when FilesCopied is exactly false and a source ID
        /// exists. Because FilesCopied is bool?, null compares unequal to false, so FilesCopied
        /// null or true, or no source ID, all yield PublicID. For example, FilesCopied false with
        /// CopiedFromStreamPublicId X gives X, and once FilesCopied becomes true the same stream
        /// gives its own PublicID.
        /// </summary>
        public Guid GetFileId()
        {
            if (this.FilesCopied == false && this.CopiedFromStreamPublicId != null)
            {
                return this.CopiedFromStreamPublicId.Value;
            }
            else
            {
                return this.PublicID;
            }
        }

        /// <summary>
        /// Returns null when no file type is given, before any other work. Primary streams are
        /// named from the file ID and type alone. Secondary streams also pass Tag and
        /// ViewerMediaFileType to FileLocations, so changing either of those changes a secondary
        /// stream's edit file name.
        /// </summary>
        public string ComputeEditFilename(MediaFileType? fileType)
        {
            if (!fileType.HasValue)
            {
                return null;
            }

            if (this.IsPrimary)
            {
                return FileLocations.PrimaryStreamEditFilename(this.GetFileId(), fileType.Value);
            }
            else
            {
                return FileLocations.SecondaryStreamEditFilename(this.GetFileId(), this.Tag, this.ViewerMediaFileType, fileType.Value);
            }
        }

        /// <summary>
        /// Computed on every read from EditMediaFileType, so it is null whenever that type is null.
        /// It also follows any later change to the type, the tag or the copy state.
        /// </summary>
        public string EditFilename
        {
            get
            {
                return ComputeEditFilename(this.EditMediaFileType);
            }
        }

        /// <summary>
        /// These read through ExtendedProperties and need it to be non-null. VirtualDirectory also
        /// needs ContentStore to be set, or the read throws a NullReferenceException.
        /// </summary>
        public Guid SessionId { get { return this.ExtendedProperties.SessionId; } }
        public Guid SessionFileId { get { return this.ExtendedProperties.SessionFileId; } }
        public string VirtualDirectory { get { return this.ExtendedProperties.ContentStore.VirtualDirectory; } }

        #region Changes

        /// <summary>
        /// Create carries an UploadId and Delete a StreamId, each as its only contract member, for
        /// the change interfaces they implement.
        /// </summary>
        [DataContract]
        public class Create
            : Changes.IStreamCreate
        {
            [DataMember]
            public Guid UploadId { get; set; }
        }

        [DataContract]
        public class Delete
            : Changes.IStreamDelete
        {
            [DataMember]
            public Guid StreamId { get; set; }
        }

        #endregion Changes
    }
}
