using System;
using System.Runtime.Serialization;

using Talmevel.Common.Helpers;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A file or stream that events attach to, carrying its upload, archival and life-cycle state.
    /// </summary>
    [DataContract]
    public class EventTarget
    {
        [DataMember]
        private bool _isProcessed;
        [DataMember]
        private string _fileName;
        /// <summary>
        /// new Guid() is Guid.Empty; a public id is not generated here.
        /// </summary>
        [DataMember]
        private Guid _publicID = new Guid();
        [DataMember]
        private UploadState _state;
        [DataMember]
        private long _archivalBytesTotal;
        [DataMember]
        private long _archivalBytesVerified;
        [DataMember]
        private double? _ThumbnailInterval;
        [DataMember]
        private bool? _captionReady;
        [DataMember]
        private ContentLanguage? _language2;
        [DataMember]
        private LifeCycleState _LifeCycleState;
        [DataMember]
        private DateTime? _LifeCycleStateChangeDate;
        [DataMember]
        private string _UserFilename;
        [DataMember]
        private Guid? _FileId;
        [DataMember]
        private Guid? _CopiedFromEventTargetPublicId;
        [DataMember]
        private bool? _FilesCopied;
        [DataMember]
        private int? _EventCount;

        /// <summary>
        ///  Gets the fileId for this target.  If FilesCopied is false and the target was copied,
        ///  this returns the CopiedFromEventTargetPublicId; otherwise the PublicID.
        /// </summary>
        /// <returns></returns>
        public Guid GetFileId()
        {
            // Uses the source's id only when FilesCopied is explicitly false. A null FilesCopied
            // falls back to this target's own id.
            if (this.FilesCopied == false && this.CopiedFromEventTargetPublicId != null)
            {
                return this.CopiedFromEventTargetPublicId.Value;
            }
            else
            {
                return this.PublicID;
            }
        }

        [DataMember]
        private EventTargetExtendedProperties extendedProperties = new EventTargetExtendedProperties();
        public EventTargetExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public bool IsProcessed
        {
            get { return _isProcessed; }
            set { _isProcessed = value; }
        }
        public string Filename
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        public Guid PublicID
        {
            get { return _publicID; }
            set { _publicID = value; }
        }
        public UploadState State
        {
            get { return _state; }
            set { _state = value; }
        }
        public long ArchivalBytesTotal
        {
            get { return _archivalBytesTotal; }
            set { _archivalBytesTotal = value; }
        }
        public long ArchivalBytesVerified
        {
            get { return _archivalBytesVerified; }
            set { _archivalBytesVerified = value; }
        }
        public double? ThumbnailInterval
        {
            get { return _ThumbnailInterval; }
            set { _ThumbnailInterval = value; }
        }
        public bool? CaptionReady
        {
            get { return _captionReady; }
            set { _captionReady = value; }
        }
        public ContentLanguage? Language2
        {
            get { return _language2; }
            set { _language2 = value; }
        }
        public LifeCycleState LifeCycleState
        {
            get { return _LifeCycleState; }
            set { _LifeCycleState = value; }
        }
        public DateTime? LifeCycleStateChangeDate
        {
            get
            {
                // A kind that is Unspecified, for example after deserialization or a database
                // read, is treated as UTC. The getter fixes the stored field in place.
                if (_LifeCycleStateChangeDate != null && _LifeCycleStateChangeDate.Value.Kind == DateTimeKind.Unspecified)
                {
                    _LifeCycleStateChangeDate = DateTime.SpecifyKind(_LifeCycleStateChangeDate.Value, DateTimeKind.Utc);
                }
                return _LifeCycleStateChangeDate; 
            }
            set { 
                _LifeCycleStateChangeDate = value;

                // The value is normalized on set as well, so the stored value is never of
                // Unspecified kind unless it is null.
                if (_LifeCycleStateChangeDate != null && _LifeCycleStateChangeDate.Value.Kind == DateTimeKind.Unspecified)
                {
                    _LifeCycleStateChangeDate = DateTime.SpecifyKind(_LifeCycleStateChangeDate.Value, DateTimeKind.Utc);
                }
            }
        }
        public string UserFilename
        {
            get { return _UserFilename; }
            set { _UserFilename = value; }
        }
        public Guid? FileId
        {
            get { return _FileId; }
            set { _FileId = value; }
        }
        public Guid? CopiedFromEventTargetPublicId
        {
            get { return _CopiedFromEventTargetPublicId; }
            set { _CopiedFromEventTargetPublicId = value; }
        }
        public bool? FilesCopied
        {
            get { return _FilesCopied; }
            set { _FilesCopied = value; }
        }
        public int? EventCount
        {
            get { return _EventCount; }
            set { _EventCount = value; }
        }

        [DataContract]
        public class EventTargetExtendedProperties
        {
            [DataMember]
            public int InternalId { get; set; }
            [DataMember]
            public Talmevel.Data.EventTargetType EventTargetType { get; set; }
            [DataMember]
            public string EventTargetTypeName { get; set; }
            [DataMember]
            public int SessionId { get; set; }
            [DataMember]
            public Guid SessionPublicId { get; set; }
            [DataMember]
            public double? SessionStartTime { get; set; }
            [DataMember]
            public int? DeliveryId { get; set; }
            [DataMember]
            public Guid? DeliveryPublicId { get; set; }
            [DataMember]
            public int? StreamId { get; set; }
            [DataMember]
            public Guid? StreamPublicId { get; set; }
            [DataMember]
            public double? StreamStartTime { get; set; }
            [DataMember]
            public StreamType? StreamType { get; set; }
            [DataMember]
            public ContentStore ContentStore { get; set; }
            [DataMember]
            public double? DeliveryUserSetThumbnailTime { get; set; }
            [DataMember]
            public Guid? CreatorUserId { get; set; }

            // METADATA ONLY
            //
            //     It is imperitive these IDs are only used to help identify the eventTarget's files 
            //     across the delivery and session MetadataOnly fields; they should not be used to 
            //     identify whether any eventTargets are still processing or determine any other state 
            //     based on the eventTarget.
            //
            //     These fields determine if the EventTarget is MetadataOnly: either a StreamFileId or 
            //     a SessionFileId must be present on the EventTarget.
            //
            //     These fields were added for EventTargetState.StreamIsCompiled, since we didn't want 
            //     to modify the client API. These also needed to hit ActiveEvents and be on the Thumbnail 
            //     EventTargets so that we could determine thumbs/recorder EventTargets.
            //
            //     If thumbs need to use these for state: REMOVE METADATA ONLY and see above paragraph.
            //
            public Guid SessionFileId { get; set; }
            /// <summary>
            /// These ids are not DataMembers, so they are lost in contract serialization. Their
            /// empty default is Guid.Empty.
            /// </summary>
            public Guid StreamFileId { get; set; }
            public Guid EventTargetFileId { get; set; }
            public bool HiddenFromViewer { get; set; }
        }
    }
}
