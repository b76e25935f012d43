using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Media;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{

    /// <summary>
    /// A Delivery.
    /// </summary>
    [DataContract]
    public class Delivery
    {
        [DataMember]
        private string _identifier;
        [DataMember]
        private bool _isCompleted;
        [DataMember]
        private bool _isConfirmed;
        [DataMember]
        private ViewerEncodeAttributes? _viewerEncodeAttribute;
        [DataMember]
        private Guid _publicID;
        [DataMember]
        private Guid? _fileID;
        [DataMember]
        private MediaFileType? _AudioPodcastMediaFileType;
        [DataMember]
        private Guid? _AudioPodcastFileID;
        [DataMember]
        private VideoPodcastType? _VideoPodcastType;
        [DataMember]
        private VideoPodcastPreset? _VideoPodcastPreset;
        [DataMember]
        private MediaFileType? _ViewerMediaFileType;
        [DataMember]
        private double? _Duration;
        [DataMember]
        private string _ExternalId;
        [DataMember]
        private float _AverageRating;
        [DataMember]
        private bool _HasTabletVideo;
        [DataMember]
        private System.Xml.Linq.XElement _TabletUIStates;
        [DataMember]
        private bool? _IsISMMediaPreChunked;
        [DataMember]
        private int _Converted;
        [DataMember]
        private Guid? _VideoPodcastFileID;
        [DataMember]
        private Guid? _TabletFileID;
        [DataMember]
        private double _DefaultThumbnailTime;
        [DataMember]
        private double? _UserSetThumbnailTime;
        [DataMember]
        private int? _SpecificOrder;
        [DataMember]
        private DateTimeOffset? _AvailabilityWindowStart;
        [DataMember]
        private DateTimeOffset? _AvailabilityWindowEnd;
        [DataMember]
        private bool? _DiscussionEnabled;
        [DataMember]
        private TabletEncodeState? _TabletEncodeState;
        [DataMember]
        private DeliveryCaptionsState? _CaptionsState;
        [DataMember]
        private DownloadAuthorizationGroup? _DownloadEnabled;
        [DataMember]
        private Guid? _CustomThumbnailId;
        [DataMember]
        private LifeCycleState _LifeCycleState;
        [DataMember]
        private DateTime? _LifeCycleStateChangeDate;
        [DataMember]
        private bool _HasCaptions;
        [DataMember]
        private DateTimeOffset? _LastEditorPublishTime;
        [DataMember]
        private MediaFileType? _VideoDownloadPodcastMediaFileType;
        /// <summary>
        /// Read and write this through GetVideoStreamingPodcastMediaFileType and
        /// SetVideoStreamingPodcastMediaFileType, which keep it in step with the session's HLS
        /// podcast dehydration status.
        /// </summary>
        [DataMember]
        private MediaFileType? _VideoStreamingPodcastMediaFileTypeInternal;  // DO NOT DIRECTLY ACCESS THIS MEMBER.
        [DataMember]
        private MediaFileType? _VideoDownloadTabletMediaFileType;
        [DataMember]
        private MediaFileType? _VideoStreamingTabletMediaFileType;
        [DataMember]
        private PlayableObjectType _PlayableObjectType;
        [DataMember]
        private HlsDetails? _HlsDetails;
        [DataMember]
        private PodcastDetails? _PodcastDetails;
        [DataMember]
        private DateTime? _RetentionRuleViolationDate;
        [DataMember]
        private DateTime? _RetentionMinimumExecutionDate;
        [DataMember]
        private long? _RetentionViolatedRuleId;
        [DataMember]
        private Guid? _retentionApprovalUserId;
        [DataMember]
        private bool? _AllowAnonymousPreview;
        [DataMember]
        private bool? _FilesCopied;
        [DataMember]
        private int? _DeliveryThumbnailId;
        [DataMember]
        private string _ThumbnailPath;
        [DataMember]
        private bool? _NoValidThumbnail;
        [DataMember]
        private bool? _NormalizeVolume;
        [DataMember]
        private bool? _DisableSeekOnFirstView;
        [DataMember]
        private ArchiveRestorationStatus? _ArchiveRestorationStatus;
        [DataMember]
        private DateTime? _ArchiveRestorationChangeDate;
        [DataMember]
        private Guid? _ArchiveRestorationRequesterUserID;
        [DataMember]
        private int? _ViewCount;

        [DataMember]
        private DeliveryExtendedProperties extendedProperties = new DeliveryExtendedProperties();

        public Delivery()
        {
            this.AccessProperties = new AccessExtendedProperties();
            this.SessionRowProperties = new SessionRowExtendedProperties();
            this.ReadProperties = new DeliveryReadProperties();
            this.RestApiSessionProperties = null;
        }

        /// <summary>
        /// This accessor skips the session check, so a read through it can return a type for a
        /// podcast whose session is not hydrated, and a write through it leaves the session's
        /// dehydration status unchanged.
        /// </summary>
        [Obsolete("Use {Get/Set}VideoStreamingPodcastMediaFileType instead.")]
        public MediaFileType? VideoStreamingPodcastMediaFileType
        {
            get { return _VideoStreamingPodcastMediaFileTypeInternal; }
            set { _VideoStreamingPodcastMediaFileTypeInternal = value; }
        }

        /// <summary>
        /// Returns the stored type only when the session's HLS podcast dehydration status is unset
        /// or Hydrated; any other status yields null even when a type is stored. Throws through
        /// ChkArg when session is null.
        /// </summary>
        public MediaFileType? GetVideoStreamingPodcastMediaFileType(Session session)
        {
            ChkArg.IsNotNull(session, nameof(session));
            if (!session.HlsPodcastDehydrationStatus.HasValue || session.HlsPodcastDehydrationStatus == HydrationStatus.Hydrated)
            {
                return this._VideoStreamingPodcastMediaFileTypeInternal;
            }

            return null;
        }

        /// <summary>
        /// Setting a value marks the session Hydrated (the initial status of new files) and stamps the change time in UTC; setting
        /// null stores null and leaves the session's status and date as they were.
        /// </summary>
        public void SetVideoStreamingPodcastMediaFileType(ref Session session, MediaFileType? videoStreamingPodcastMediaFileType)
        {
            ChkArg.IsNotNull(session, nameof(session));

            this._VideoStreamingPodcastMediaFileTypeInternal = videoStreamingPodcastMediaFileType;

            if (videoStreamingPodcastMediaFileType.HasValue)
            {
                session.HlsPodcastDehydrationStatus = HydrationStatus.Hydrated;
                session.HlsPodcastDehydrationStatusChangeDate = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Updated the current delivery to point to a new viewer encode, and updated corresponding fields
        /// </summary>
        public void SetViewerEncodeComplete(Guid viewerFileId, Session session, MediaFileType mediaFileType)
        {
            // The session is marked Hydrated first, then the viewer type, file and completion flag
            // are written together, so IsViewerEncodeComplete turns true only once all of them
            // hold.
            session.SetRenditionHydrationStatus(HydrationStatus.Hydrated);
            this.ViewerMediaFileType = mediaFileType;
            this.ViewerFileID = viewerFileId;
            this._isCompleted = true;
        }

        /// <summary>
        /// Updated the current delivery to clear fields used for viewer encode.
        /// </summary>
        public void ClearViewerEncode(Guid viewerFileId, MediaFileType mediaFileType)
        {
            // Both arguments are ignored; the file ID, media type and completion flag are always
            // cleared together, which makes IsViewerEncodeComplete false.
            this.ViewerFileID = null;
            this.ViewerMediaFileType = null;
            this._isCompleted = false;
        }

        /// <summary>
        /// True only when a viewer file is set and the completion flag is set, so a completed flag
        /// left over without a file still reads as incomplete.
        /// </summary>
        public bool IsViewerEncodeComplete
        {
            get { return ViewerFileID.HasValue && _isCompleted; }
        }

        /// <summary> Additional properties specific to the access extended projection. </summary>
        public AccessExtendedProperties AccessProperties { get; set; }

        /// <summary> Additional properties specific to the read extended projection. </summary>
        public DeliveryReadProperties ReadProperties { get; set; }

        /// <summary> Additional properties specific to the sessions row extended projection </summary>
        public SessionRowExtendedProperties SessionRowProperties { get; set; }

        /// <summary> Additional properties specific to the REST API Session projection </summary>
        public PublicApiSessionProperties RestApiSessionProperties { get; set; }

        /// <summary> The contexts of a search for a delivery </summary>
        public ResultContext[] Context { get; set; }

        /// <summary> A place to store additional information from non-DataContract-generated subclasses. </summary>
        public DeliveryExtendedProperties ExtendedProperties { get { return this.extendedProperties; } set { this.extendedProperties = value; } }

        public string Identifier { get { return _identifier; } set { _identifier = value; } }

        /// <summary>
        /// Raw access to the completion flag with no file check; IsViewerEncodeComplete also
        /// requires ViewerFileID.
        /// </summary>
        public bool IsViewerEncodeCompleteDoNotUse { get { return _isCompleted; } set { _isCompleted = value; } }

        public ViewerEncodeAttributes? ViewerEncodeAttribute { get { return _viewerEncodeAttribute; } set { _viewerEncodeAttribute = value; } }

        public Guid PublicID { get { return _publicID; } set { _publicID = value; } }

        public Guid? ViewerFileID { get { return _fileID; } set { _fileID = value; } }

        public MediaFileType? AudioPodcastMediaFileType { get { return _AudioPodcastMediaFileType; } set { _AudioPodcastMediaFileType = value; } }

        public Guid? AudioPodcastFileID { get { return _AudioPodcastFileID; } set { _AudioPodcastFileID = value; } }

        public VideoPodcastType? VideoPodcastType { get { return _VideoPodcastType; } set { _VideoPodcastType = value; } }

        public VideoPodcastPreset? VideoPodcastPreset { get { return _VideoPodcastPreset; } set { _VideoPodcastPreset = value; } }

        public MediaFileType? ViewerMediaFileType { get { return _ViewerMediaFileType; } set { _ViewerMediaFileType = value; } }

        public double? Duration { get { return _Duration; } set { _Duration = value; } }

        public string ExternalId { get { return _ExternalId; } set { _ExternalId = value; } }

        public float AverageRating { get { return _AverageRating; } set { _AverageRating = value; } }

        /// <summary>
        /// Backed by the same field as the HasTabletVideo data member, so a serialized "has tablet
        /// video" value shows up here.
        /// </summary>
        public bool IsTabletEncodeComplete { get { return _HasTabletVideo; } set { _HasTabletVideo = value; } }

        public System.Xml.Linq.XElement TabletUIStates { get { return _TabletUIStates; } set { _TabletUIStates = value; } }

        public bool? IsISMMediaPreChunked { get { return _IsISMMediaPreChunked; } set { _IsISMMediaPreChunked = value; } }

        public int Converted { get { return _Converted; } set { _Converted = value; } }

        public Guid? VideoPodcastFileID { get { return _VideoPodcastFileID; } set { _VideoPodcastFileID = value; } }

        public Guid? TabletFileID { get { return _TabletFileID; } set { _TabletFileID = value; } }

        public double DefaultThumbnailTime { get { return _DefaultThumbnailTime; } set { _DefaultThumbnailTime = value; } }

        public double? UserSetThumbnailTime { get { return _UserSetThumbnailTime; } set { _UserSetThumbnailTime = value; } }

        /// <summary>
        /// The public name differs from the _SpecificOrder data member, which keeps the serialized
        /// member name.
        /// </summary>
        public int? SpecifiedOrder { get { return _SpecificOrder; } set { _SpecificOrder = value; } }

        public DateTimeOffset? AvailabilityWindowStart { get { return _AvailabilityWindowStart; } set { _AvailabilityWindowStart = value; } }

        public DateTimeOffset? AvailabilityWindowEnd { get { return _AvailabilityWindowEnd; } set { _AvailabilityWindowEnd = value; } }

        public bool? DiscussionEnabled { get { return _DiscussionEnabled; } set { _DiscussionEnabled = value; } }

        public TabletEncodeState? TabletEncodeState { get { return _TabletEncodeState; } set { _TabletEncodeState = value; } }

        public DeliveryCaptionsState? CaptionsState { get { return _CaptionsState; } set { _CaptionsState = value; } }

        public DownloadAuthorizationGroup? DownloadEnabled { get { return _DownloadEnabled; } set { _DownloadEnabled = value; } }

        public Guid? CustomThumbnailId { get { return _CustomThumbnailId; } set { _CustomThumbnailId = value; } }

        public LifeCycleState LifeCycleState { get { return _LifeCycleState; } set { _LifeCycleState = value; } }

        public DateTime? LifeCycleStateChangeDate
        {
            // The getter writes the normalized value back to the field, so a date that arrived by
            // deserialization with Unspecified kind is stored as UTC from the first read on.
            get { return _LifeCycleStateChangeDate = AsUtc(_LifeCycleStateChangeDate); }
            set { _LifeCycleStateChangeDate = AsUtc(value); }
        }

        public bool HasCaptions { get { return _HasCaptions; } set { _HasCaptions = value; } }

        public DateTimeOffset? LastEditorPublishTime { get { return _LastEditorPublishTime; } set { _LastEditorPublishTime = value; } }

        public MediaFileType? VideoDownloadPodcastMediaFileType { get { return _VideoDownloadPodcastMediaFileType; } set { _VideoDownloadPodcastMediaFileType = value; } }

        public MediaFileType? VideoDownloadTabletMediaFileType { get { return _VideoDownloadTabletMediaFileType; } set { _VideoDownloadTabletMediaFileType = value; } }

        public MediaFileType? VideoStreamingTabletMediaFileType { get { return _VideoStreamingTabletMediaFileType; } set { _VideoStreamingTabletMediaFileType = value; } }

        public PlayableObjectType PlayableObjectType { get { return _PlayableObjectType; } set { _PlayableObjectType = value; } }

        public HlsDetails? HlsDetails { get { return _HlsDetails; } set { _HlsDetails = value; } }

        public PodcastDetails? PodcastDetails { get { return _PodcastDetails; } set { _PodcastDetails = value; } }

        public DateTime? RetentionRuleViolationDate
        {
            // Normalized to UTC on both read and write, like the other retention and lifecycle
            // dates.
            get { return _RetentionRuleViolationDate = AsUtc(_RetentionRuleViolationDate); }
            set { _RetentionRuleViolationDate = AsUtc(value); }
        }

        public DateTime? RetentionMinimumExecutionDate
        {
            get { return _RetentionMinimumExecutionDate = AsUtc(_RetentionMinimumExecutionDate); }
            set { _RetentionMinimumExecutionDate = AsUtc(value); }
        }

        public long? RetentionViolatedRuleId { get { return _RetentionViolatedRuleId; } set { _RetentionViolatedRuleId = value; } }

        public Guid? retentionApprovalUserId { get { return _retentionApprovalUserId; } set { _retentionApprovalUserId = value; } }

        public bool? AllowAnonymousPreview { get { return _AllowAnonymousPreview; } set { _AllowAnonymousPreview = value; } }

        public bool? FilesCopied { get { return _FilesCopied; } set { _FilesCopied = value; } }

        public int? DeliveryThumbnailId { get { return _DeliveryThumbnailId; } set { _DeliveryThumbnailId = value; } }

        public string ThumbnailPath { get { return _ThumbnailPath; } set { _ThumbnailPath = value; } }

        public bool? NoValidThumbnail { get { return _NoValidThumbnail; } set { _NoValidThumbnail = value; } }

        public bool? NormalizeVolume { get { return _NormalizeVolume; } set { _NormalizeVolume = value; } }

        public bool? DisableSeekOnFirstView { get { return _DisableSeekOnFirstView; } set { _DisableSeekOnFirstView = value; } }

        public ArchiveRestorationStatus? ArchiveRestorationStatus { get { return _ArchiveRestorationStatus; } set { _ArchiveRestorationStatus = value; } }

        public DateTime? ArchiveRestorationChangeDate
        {
            // Normalized to UTC on both read and write; a null stays null.
            get { return _ArchiveRestorationChangeDate = AsUtc(_ArchiveRestorationChangeDate); }
            set { _ArchiveRestorationChangeDate = AsUtc(value); }
        }

        public Guid? ArchiveRestorationRequesterUserID { get { return _ArchiveRestorationRequesterUserID; } set { _ArchiveRestorationRequesterUserID = value; } }

        public int? ViewCount { get { return _ViewCount; } set { _ViewCount = value; } }

        /// <summary> Treats a date of unspecified kind as UTC. </summary>
        private static DateTime? AsUtc(DateTime? value)
        {
            if (value.HasValue && value.Value.Kind == DateTimeKind.Unspecified)
            {
                return DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
            }

            return value;
        }

        /// <summary>
        /// None of these properties carries DataMember, so under the DataContract serializer this
        /// object round-trips with no data in it.
        /// </summary>
        [DataContract]
        public class DeliveryExtendedProperties
        {
            /// <summary> The ID of the SessionGroup containing this delivery </summary>
            public Guid SessionGroupId { get; set; }

            /// <summary> The public ID of the containing session group </summary>
            public Guid SessionPublicId { get; set; }

            /// <summary> The name of the containing session group </summary>
            public string SessionName { get; set; }

            /// <summary> True if the parent session is a broadcast </summary>
            public bool IsBroadcast { get; set; }

            /// <summary> The URI for the main viewer (i.e. the URI the user would type into the address bar) </summary>
            public string ViewerUri { get; set; }

            /// <summary> The URI for the embed viewer (i.e. the URI that Talmevel websites embed in an iframe) </summary>
            public string EmbedUri { get; set; }

            /// <summary> The containing session group </summary>
            public SessionGroup SessionGroup { get; set; }

            /// <summary> The string to replace with the embed URI in an embedded viewer </summary>
            public string EmbedViewerTag { get; set; }

            /// <summary> True to create an audio-only (i.e. podcast) session from the uploaded media file </summary>
            public bool IsAudioOnly { get; set; }

            /// <summary> True if the parent session is finished being recorded, or if it's not a broadcast at all </summary>
            public bool IsFinishedRecording { get; set; }

            /// <summary> The description of the containing session </summary>
            public string SessionAbstract { get; set; }

            /// <summary>
            /// The time to extract the thumbnail from the underlying video at. If null, assumes
            /// default of video duration / 4.
            /// </summary>
            public double? RequestedDefaultThumbnailTime { get; set; }

            /// <summary> The ID of the DeliveryList containing this Delivery. </summary>
            public Guid? DeliveryListId { get; set; }

            /// <summary> The PublicId of the Delivery from which this Delivery was created by Copy. </summary>
            public Guid? CopiedFromDeliveryPublicId { get; set; }
        }



    public class DeliveryReadProperties
    {
        /// <summary>
        /// A list of deliveries that this one references for playback
        /// </summary>

        public DeliveryReference.Read[] ReferencedDeliveries { get; set; }
    }
    /// <summary>
    /// Extended properties specific to access control for delivery objects
    /// </summary>
    public class AccessExtendedProperties
    {
        /// <summary>
        /// The first "built-in" group access entry on the home session group for the delivery
        /// </summary>
        public AccessControlPolicy BuiltInGroupEntry { get; set; }

        /// <summary>
        /// The inheritable access ancestor of the delivery
        /// </summary>
        public SessionGroup InheritableAncestor { get; set; }

        /// <summary>
        /// Whether [the current user|an unspecified user] can edit access control on the inheritable access ancestor
        /// </summary>
        public bool IsInheritableAncestorEditable { get; set; }

        /// <summary>
        /// The inheritable access ancestor's first built-in group access entry
        /// </summary>
        public AccessControlPolicy InheritableAncestorBuiltInGroupEntry { get; set; }

        /// <summary>
        /// The group type of the first built-in group access entry of the inheritable access ancestor
        /// </summary>
        public GroupType InheritableAncestorBuiltInGroupEntryGroupType { get; set; }

        /// <summary> Whether the current user can currently CREATE a direct viewer link with access for all domain users </summary>
        public bool CanShareDirectViewerWithAllUsers { get; set; }

        /// <summary> Whether the current user can currently CREATE a link with access for all domain users </summary>
        public bool CanShareViewerWithAllUsers { get; set; }

        /// <summary> Whether the current user can currently CREATE a direct viewer link with access for the public internet </summary>
        public bool CanShareDirectViewerWithPublic { get; set; }

        /// <summary> Whether the current user can currently CREATE a link with access for the public internet </summary>
        public bool CanShareViewerWithPublic { get; set; }
    }

    /// <summary>
    /// Extended properties specific to User to be intended for DeliverysRow Extended View
    /// </summary>
    public class SessionRowExtendedProperties
    {
        /// <summary> The user's completion percentage </summary>
        public int? AnalyticsCompletionPercentage { get; set; }

        /// <summary> The delivery's status </summary>
        public SessionStatus Status { get; set; }

        /// <summary> The time of the delivery start </summary>
        public DateTime? StartTime { get; set; }

        /// <summary> The path where the thumbnail of the delivery is located. </summary>
        public string ThumbUrl { get; set; }

        /// <summary> The first names of the presenters. </summary>
        public string[] PresenterFirstNames { get; set; }

        /// <summary> The last names of the presenters. </summary>
        public string[] PresenterLastNames { get; set; }

        /// <summary> The last time the user had viewed the delivery. </summary>
        public DateTime? MostRecentViewTime { get; set; }

        /// <summary> The last position the user had viewed the delivery at. </summary>
        public double? MostRecentViewPosition { get; set; }

        /// <summary>
        /// The access role of the first built-in group access entry in the delivery's home session group's
        /// Access Control Lists
        /// </summary>
        public AclRoleType? BuiltInGroupAccessRole { get; set; }

        /// <summary>
        /// The access role of the GroupType of the first built-in group access entry in the delivery's home
        /// session group's Access Control Lists
        /// </summary>
        public GroupType? BuiltInGroupAccessType { get; set; }

        /// <summary> The tags associated with the delivery </summary>
        public Tag[] Tags { get; set; }
    }
        /// <summary>
        /// Extended properties specific to the PublicApi v1.0 implementation of Session
        /// </summary>
        public class PublicApiSessionProperties
        {
            /// <summary> The url of the sharing page for this Delivery </summary>
            public string ShareUrl { get; set; }

            /// <summary> 
            /// The display name of the creator of this Session.  
            /// Owner of the parent SessionGroup.
            /// </summary>
            public string CreatorUserName { get; set; }

            /// <summary> 
            /// The ID of the owner of the parent SessionGroup. 
            /// </summary>
            public Guid CreatorId { get; set; }

            public string DownloadUrl { get; set; }

            public string CaptionDownloadUrl { get; set; }

            public string EditorUrl { get; set; }

            public string EmbedUrl { get; set; }

            public string ThumbnailUrl { get; set; }
        }

        public class ResultContext
        {
            /// <summary> The full context of the match </summary>
            public string Context { get; set; }

            /// <summary> A shorter version of the context, appropriate for display in a list </summary>
            public string ShortContext { get; set; }

            /// <summary> The time at which this context appears in the session </summary>
            public double? Time { get; set; }

            /// <summary> The URL of a thumbnail image for this result </summary>
            public string ThumbUrl { get; set; }
        }

        /// <summary> Identifies the project items to load </summary>
        [Flags]
        public enum IncludeOptions
        {
            /// <summary> No project items are loaded. </summary>
            None = 0,
            /// <summary> AccessProperties is loaded.  </summary>
            AccessProperties = 1,
            /// <summary> PublicApiProperties is loaded.  </summary>
            PublicApiProperties = 2,
            /// <summary> The deliveries' context is loaded.  </summary>
            Context = 4,
        }
    }


    [DataContract]
    public class DeliveryListItem
    {
        /// <summary>
        /// Serialized, unlike the public property below it.
        /// </summary>
        [DataMember]
        private int _itemIndex;

        /// <summary> A place to store additional information from non-DataContract-generated subclasses. </summary>
        public DeliveryListItemExtendedProperties ExtendedProperties { get { return this.extendedProperties; } set { this.extendedProperties = value; } }

        /// <summary>
        /// The (human-readable) index of this item within its Delivery List, where the first item is #1.
        /// </summary>
        public int ItemIndex { get { return _itemIndex; } set { _itemIndex = value; } }

        [DataMember]
        private DeliveryListItemExtendedProperties extendedProperties = new DeliveryListItemExtendedProperties();

        /// <summary>
        /// No property here carries DataMember, so the list, delivery and Delivery object are not
        /// serialized through the data contract.
        /// </summary>
        [DataContract]
        public class DeliveryListItemExtendedProperties
        {

            /// <summary>
            /// The ID of the Delivery List that contains this item.
            /// </summary>
            public Guid DeliveryListId { get; set; }

            /// <summary>
            /// The ID of the Delivery that this list item represents.
            /// </summary>
            public Guid DeliveryId { get; set; }

            /// <summary>
            /// The Delivery that this list item represents.
            /// </summary>
            public Delivery Delivery { get; set; }
        }
    }
}
