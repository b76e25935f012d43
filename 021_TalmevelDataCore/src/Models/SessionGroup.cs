/*
 * Describes a folder-like group of sessions as a data contract. It covers names, public ID,
 * dropbox and podcast switches, an optional availability window, download and transcription
 * defaults, ACL inheritance, depth, folder type, lifecycle state and several optional viewer
 * settings. Almost every property passes straight through to a private DataMember field.
 * LifeCycleStateChangeDate is the exception and marks an Unspecified Kind as UTC on both set and
 * get. The nested IncludeOptions flags and the extended properties class travel with the model,
 * and the latter holds in-memory extras, such as a parent folder link, that are not marked as
 * contract members.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;

    using Talmevel.Data.Public.Models;

    using PublicModels = Talmevel.Data.Public.Models;
    using Public = Talmevel.Data.Public;
    using Talmevel.Shared;

    [DataContract]
    public class SessionGroup
    {
        [DataMember]
        private string _longName;
        [DataMember]
        private string _abstract;
        [DataMember]
        private Guid _publicID;
        [DataMember]
        private bool _IsDropbox;
        [DataMember]
        private bool _IsDropboxViewable;
        /// <summary>
        /// Several settings are bool? rather than bool, which keeps an unset state distinct from
        /// false. These include PodcastFeedsEnabled, AllowAnonymousPreview and the optional enum
        /// settings further down.
        /// </summary>
        [DataMember]
        private bool? _PodcastFeedsEnabled;
        [DataMember]
        private bool _DeliveriesHaveSpecificOrder;
        /// <summary>
        /// The window bounds are DateTimeOffset?, so each keeps its own offset and either end may
        /// be left open as null. They get no UTC relabelling like the DateTime member does.
        /// </summary>
        [DataMember]
        private DateTimeOffset? _AvailabilityWindowStart;
        [DataMember]
        private DateTimeOffset? _AvailabilityWindowEnd;
        [DataMember]
        private bool _RequiresApproval;
        /// <summary>
        /// Nullable, so a group can leave the download default unset.
        /// </summary>
        [DataMember]
        private Data.DownloadAuthorizationGroup? _DownloadEnabledDefault;
        [DataMember]
        private bool _AllowViewerPublishNotes;
        [DataMember]
        private int? _PodcastITunesUCategory;
        /// <summary>
        /// Kept alongside AutoTranscriptProviderInstance further down; both are nullable and set
        /// independently of each other.
        /// </summary>
        [DataMember]
        private Data.TranscriptionProviderType? _AutoTranscriptProvider;
        [DataMember]
        private bool _AclInherit;
        /// <summary>
        /// Depth is nullable, so null stays distinct from 0.
        /// </summary>
        [DataMember]
        private int? _Depth;
        [DataMember]
        private FolderType _FolderType;
        [DataMember]
        private bool _MailViewerNotifications;
        [DataMember]
        private LifeCycleState _LifeCycleState;
        [DataMember]
        private DateTime? _LifeCycleStateChangeDate;
        [DataMember]
        private bool _ShowCopyrightNotice;
        [DataMember]
        private int? _AutoTranscriptProviderInstance;
        [DataMember]
        private bool _SocialFeaturesDisabled;
        [DataMember]
        private bool? _AllowAnonymousPreview;
        [DataMember]
        private SmartOcrTocBehavior? _SmartOcrTocBehavior;
        [DataMember]
        private ContentLanguage? _UserSetContentLanguage;
        [DataMember]
        private SessionGroupMeetingImportOverrideType? _MeetingImportOverrideSetting;
        [DataMember]
        private SessionsWithQuizBlockingMode? _SessionsWithQuizBlockingMode;

        /// <summary>
        /// New instances start with an empty extended properties object, and as a contract member
        /// it is also written and read with the other fields.
        /// </summary>
        [DataMember]
        private SessionGroupExtendedProperties extendedProperties = new SessionGroupExtendedProperties();

        public SessionGroupExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public string LongName
        {
            get { return this._longName; }
            set { this._longName = value; }
        }

        public string Abstract
        {
            get { return this._abstract; }
            set { this._abstract = value; }
        }

        public Guid PublicID
        {
            get { return this._publicID; }
            set { this._publicID = value; }
        }

        public bool IsDropbox
        {
            get { return this._IsDropbox; }
            set { this._IsDropbox = value; }
        }

        public bool IsDropboxViewable
        {
            get { return this._IsDropboxViewable; }
            set { this._IsDropboxViewable = value; }
        }

        public bool? PodcastFeedsEnabled
        {
            get { return this._PodcastFeedsEnabled; }
            set { this._PodcastFeedsEnabled = value; }
        }

        /// <summary>
        /// The property name differs from its field _DeliveriesHaveSpecificOrder. The field name is
        /// what gets serialized, so renaming the property leaves the contract alone but renaming
        /// the field changes it.
        /// </summary>
        public bool DeliveriesHaveSpecifiedOrder
        {
            get { return this._DeliveriesHaveSpecificOrder; }
            set { this._DeliveriesHaveSpecificOrder = value; }
        }

        public DateTimeOffset? AvailabilityWindowStart
        {
            get { return this._AvailabilityWindowStart; }
            set { this._AvailabilityWindowStart = value; }
        }

        public DateTimeOffset? AvailabilityWindowEnd
        {
            get { return this._AvailabilityWindowEnd; }
            set { this._AvailabilityWindowEnd = value; }
        }

        public Data.DownloadAuthorizationGroup? DownloadEnabledDefault
        {
            get { return this._DownloadEnabledDefault; }
            set { this._DownloadEnabledDefault = value; }
        }

        public bool AllowViewerPublishNotes
        {
            get { return this._AllowViewerPublishNotes; }
            set { this._AllowViewerPublishNotes = value; }
        }

        public int? PodcastITunesUCategory
        {
            get { return this._PodcastITunesUCategory; }
            set { this._PodcastITunesUCategory = value; }
        }

        public Data.TranscriptionProviderType? AutoTranscriptProvider
        {
            get { return this._AutoTranscriptProvider; }
            set { this._AutoTranscriptProvider = value; }
        }

        public bool AclInherit
        {
            get { return this._AclInherit; }
            set { this._AclInherit = value; }
        }

        public int? Depth
        {
            get { return this._Depth; }
            set { this._Depth = value; }
        }

        public FolderType FolderType
        {
            get { return this._FolderType; }
            set { this._FolderType = value; }
        }

        public bool MailViewerNotifications
        {
            get { return this._MailViewerNotifications; }
            set { this._MailViewerNotifications = value; }
        }

        public LifeCycleState LifeCycleState
        {
            get { return this._LifeCycleState; }
            set { this._LifeCycleState = value; }
        }

        /// <summary>
        /// Null passes through untouched. A value with Unspecified Kind is relabelled as UTC
        /// without changing its ticks, so 08:30 Unspecified becomes 08:30 Utc. The getter repeats
        /// the check because deserialization fills the field directly.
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

        public bool ShowCopyrightNotice
        {
            get { return this._ShowCopyrightNotice; }
            set { this._ShowCopyrightNotice = value; }
        }

        public int? AutoTranscriptProviderInstance
        {
            get { return _AutoTranscriptProviderInstance; }
            set { _AutoTranscriptProviderInstance = value; }
        }

        public bool SocialFeaturesDisabled
        {
            get { return _SocialFeaturesDisabled; }
            set { _SocialFeaturesDisabled = value; }
        }

        public bool? AllowAnonymousPreview
        {
            get { return _AllowAnonymousPreview; }
            set { _AllowAnonymousPreview = value; }
        }

        public SmartOcrTocBehavior? SmartOcrTocBehavior
        {
            get { return _SmartOcrTocBehavior; }
            set { _SmartOcrTocBehavior = value; }
        }

        public ContentLanguage? UserSetContentLanguage
        {
            get { return _UserSetContentLanguage; }
            set { _UserSetContentLanguage = value; }
        }

        public SessionGroupMeetingImportOverrideType? MeetingImportOverrideSetting
        {
            get { return _MeetingImportOverrideSetting; }
            set { _MeetingImportOverrideSetting = value; }
        }

        public SessionsWithQuizBlockingMode? SessionsWithQuizBlockingMode
        {
            get { return _SessionsWithQuizBlockingMode; }
            set { _SessionsWithQuizBlockingMode = value; }
        }

        /// <summary>
        /// Flags enum, so options combine bitwise: SessionCount | PublicApiProperties equals 3, and
        /// None (0) asks for neither. A new option needs the next power of two, 4, to stay
        /// distinct.
        /// </summary>
        [Flags]
        public enum IncludeOptions
        {
            None = 0,
            SessionCount = 1,
            PublicApiProperties = 2
        }

        /// <summary>
        /// The class is a DataContract, but none of its properties carry DataMember. ParentFolder,
        /// ViewUri, EmbedViewerTag and PodcastEnabled are therefore not written by the data
        /// contract serializer and come back at their defaults after a round trip.
        /// </summary>
        [DataContract]
        public class SessionGroupExtendedProperties
        {
            /// <summary>
            /// Points at another SessionGroup whose own extended properties can point further up,
            /// so a chain of parent folders can be walked in memory.
            /// </summary>
            public SessionGroup ParentFolder { get; set; }
            public string ViewUri { get; set; }
            public string EmbedViewerTag { get; set; }
            public bool PodcastEnabled { get; set; }
        }
    }
}
