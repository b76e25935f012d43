/*
 * Holds the state of one session as a data contract: names and abstract, a public id, start and
 * broadcast flags, storage footprints, archive and packaging markers, a lifecycle state,
 * dehydration statuses with their change dates, and copy and archive references. Serialization
 * reads and writes the private fields, which carry the DataMember attributes. Most properties pass
 * values through, and the date properties other than the editor and rendition change dates re-tag
 * a present Unspecified value as Utc on set and get. Editor and rendition statuses change through
 * two methods that write status and a UtcNow stamp together; their property setters are compile
 * errors.
 */
namespace Talmevel.Data.Core.Models
{

	[System.Runtime.Serialization.DataContract]
	public class Session {

		/// <summary>
		/// These initializers run only when the object is built by its constructor.
		/// DataContractSerializer creates instances without running them, so a deserialized session
		/// takes these values from the data.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private bool _isStarted = ((bool)(false));

		[System.Runtime.Serialization.DataMember]
		private bool _isPackaged = ((bool)(false));

		[System.Runtime.Serialization.DataMember]
		private string _longName;


		[System.Runtime.Serialization.DataMember]
		private string _abstract;

		/// <summary>
		/// Null means no packaging result is recorded; nothing here relates it to the packaged
		/// flags.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<Talmevel.Data.PackagerState> _packageResult;


		/// <summary>
		/// The class never generates an id; the field keeps its initializer value until PublicID is
		/// set.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Guid _publicID = ((System.Guid)(System.Guid.Empty));


		[System.Runtime.Serialization.DataMember]
		private bool _isBroadcast = ((bool)(false));

		[System.Runtime.Serialization.DataMember]
		private bool _isEnded = ((bool)(false));

		/// <summary>
		/// Both footprints are longs starting at 0, with no sign or range checks.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private long _FrontendStorageFootprint = ((long)(0));

		[System.Runtime.Serialization.DataMember]
		private long _BackendStorageFootprint = ((long)(0));

		/// <summary>
		/// In the nullable date properties, null stays null, and only a present value with Kind
		/// Unspecified is re-tagged as Utc.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _ModificationTime;

		/// <summary>
		/// CreationTime is a double rather than a DateTime, so the Kind handling of the date
		/// properties does not apply to it. The same holds for ScheduledStartTime, StartTime and
		/// EndTime.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<double> _CreationTime;

		[System.Runtime.Serialization.DataMember]
		private bool _IsMediaPackaged = ((bool)(false));

		/// <summary>
		/// Each of these flags starts at false, and no member here links one to another.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private bool _HasArchivedActivityLogs = ((bool)(false));

		[System.Runtime.Serialization.DataMember]
		private bool _HasArchivedJobs = ((bool)(false));

		[System.Runtime.Serialization.DataMember]
		private bool _HasRecorderEverStarted = ((bool)(false));

		[System.Runtime.Serialization.DataMember]
		private bool _HasArchivedOperationRecords = ((bool)(false));

		/// <summary>
		/// A non-nullable enum, so an unset session holds the enum member numbered 0. The change
		/// date below it is nullable and is set separately.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private LifeCycleState _LifeCycleState;


		/// <summary>
		/// Nullable, so an unset change date reads as null rather than DateTime.MinValue. A present
		/// value that arrives Unspecified is tagged Utc.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _LifeCycleStateChangeDate;

		/// <summary>
		/// A nullable bool has three states: null when never recorded, then true or false.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<bool> _HasReapedStreams;

		[System.Runtime.Serialization.DataMember]
		private PlayableObjectType _PlayableObjectType;

		[System.Runtime.Serialization.DataMember]
		private string _DeletedByUserKey;

		[System.Runtime.Serialization.DataMember]
		private bool _ShowCopyrightNotice;

		/// <summary>
		/// Non-nullable, unlike HlsPodcastDehydrationStatus below, which starts as null. An unset
		/// viewer-editor status therefore reads as the enum's zero member, not as absent.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private HydrationStatus _ViewerEditorDehydrationStatus;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _ViewerEditorDehydrationStatusChangeDate;

		/// <summary>
		/// The explicit null initializer gives the same value a Nullable field would have by
		/// default.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<HydrationStatus> _HlsPodcastDehydrationStatus = ((System.Nullable<HydrationStatus>)(null));

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _HlsPodcastDehydrationStatusChangeDate;

		/// <summary>
		/// Null until set. FilesCopied below is a separate field, and nothing here keeps the two in
		/// step.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.Guid> _CopiedFromSessionPublicId;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<bool> _FilesCopied;

		/// <summary>
		/// A nullable int whose values are given no meaning in this class.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<int> _LowerBitratePurgeState;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<double> _ScheduledStartTime;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<bool> _DontSendInitialEncodingEmail;

		/// <summary>
		/// Archival status, file id, change date and storage class are four independent nullable
		/// fields; setting one leaves the others untouched.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<Talmevel.Data.ArchivalStorageStatus> _DataArchivalStorageStatus;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.Guid> _DataArchiveFileId;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _DataArchiveChangeDate;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<Talmevel.Storage.ContentStore.Common.StorageClass> _DataArchiveStorageClass;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _LastDataStorageAccessTime;

		/// <summary>
		/// StartTime and EndTime are stored independently; nothing here orders or compares them.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<double> _StartTime;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<double> _EndTime;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<int> _TimeType;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<HydrationStatus> _ArchiveDehydrationStatusInternal;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _ArchiveDehydrationStatusChangeDateInternal;

		/// <summary>
		/// Code compiled against this class writes this pair only through SetEditorHydrationStatus,
		/// because the property setters are compile errors. Deserialization still fills both fields
		/// directly.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<HydrationStatus> _EditorDehydrationStatusInternal;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _EditorDehydrationStatusChangeDateInternal;

		/// <summary>
		/// Same arrangement as the editor pair, written by SetRenditionHydrationStatus.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<HydrationStatus> _RenditionDehydrationStatusInternal;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _RenditionDehydrationStatusChangeDateInternal;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<HydrationStatus> _PodcastDehydrationStatusInternal;

		[System.Runtime.Serialization.DataMember]
		private System.Nullable<System.DateTime> _PodcastDehydrationStatusChangeDateInternal;

		/// <summary>
		/// Initialized here so ExtendedProperties is non-null after construction; the setter has no
		/// null check.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private Session.SessionExtendedProperties extendedProperties = new Session.SessionExtendedProperties();

		public Session.SessionExtendedProperties ExtendedProperties { 
			get {
				return this.extendedProperties;
			}
			set {
				this.extendedProperties = value;
			}
		}

		public bool IsStarted { 
			get {
				return this._isStarted;
			}
			set {
				this._isStarted = value;
			}
		}

		/// <summary>
		/// Reads and writes _isPackaged, so the serialized name is _isPackaged, not
		/// IsSlidePackaged. IsMediaPackaged uses its own separate field.
		/// </summary>
		public bool IsSlidePackaged { 
			get {
				return this._isPackaged;
			}
			set {
				this._isPackaged = value;
			}
		}

		public string LongName { 
			get {
				return this._longName;
			}
			set {
				this._longName = value;
			}
		}

		public string Abstract { 
			get {
				return this._abstract;
			}
			set {
				this._abstract = value;
			}
		}

		public System.Nullable<Talmevel.Data.PackagerState> PackageResult { 
			get {
				return this._packageResult;
			}
			set {
				this._packageResult = value;
			}
		}

		public System.Guid PublicID { 
			get {
				return this._publicID;
			}
			set {
				this._publicID = value;
			}
		}

		public bool IsBroadcast { 
			get {
				return this._isBroadcast;
			}
			set {
				this._isBroadcast = value;
			}
		}

		public long FrontendStorageFootprint { 
			get {
				return this._FrontendStorageFootprint;
			}
			set {
				this._FrontendStorageFootprint = value;
			}
		}

		public long BackendStorageFootprint { 
			get {
				return this._BackendStorageFootprint;
			}
			set {
				this._BackendStorageFootprint = value;
			}
		}

		/// <summary>
		/// A null value skips the check. A present value with ticks T and Kind Unspecified becomes
		/// ticks T with Kind Utc, with no offset applied, and Local values stay Local.
		/// </summary>
		public System.Nullable<System.DateTime> ModificationTime { 
			get {
				// Checking on read as well covers values placed in the field by deserialization,
				// which bypasses the setter. The first such read writes the re-tagged value back.
				if (((this._ModificationTime.HasValue == true) 
							&& (this._ModificationTime.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._ModificationTime = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._ModificationTime.Value, System.DateTimeKind.Utc)));
				}
				return this._ModificationTime;
			}
			set {
				this._ModificationTime = value;
				if (((this._ModificationTime.HasValue == true) 
							&& (this._ModificationTime.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._ModificationTime = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._ModificationTime.Value, System.DateTimeKind.Utc)));
				}
			}
		}

		public System.Nullable<double> CreationTime { 
			get {
				return this._CreationTime;
			}
			set {
				this._CreationTime = value;
			}
		}

		public bool IsMediaPackaged { 
			get {
				return this._IsMediaPackaged;
			}
			set {
				this._IsMediaPackaged = value;
			}
		}

		public bool HasArchivedActivityLogs { 
			get {
				return this._HasArchivedActivityLogs;
			}
			set {
				this._HasArchivedActivityLogs = value;
			}
		}

		public bool HasArchivedJobs { 
			get {
				return this._HasArchivedJobs;
			}
			set {
				this._HasArchivedJobs = value;
			}
		}

		public bool HasRecorderEverStarted { 
			get {
				return this._HasRecorderEverStarted;
			}
			set {
				this._HasRecorderEverStarted = value;
			}
		}

		public bool HasArchivedOperationRecords { 
			get {
				return this._HasArchivedOperationRecords;
			}
			set {
				this._HasArchivedOperationRecords = value;
			}
		}

		/// <summary>
		/// A plain pass-through; setting it does not update LifeCycleStateChangeDate, which has its
		/// own setter.
		/// </summary>
		public LifeCycleState LifeCycleState { 
			get {
				return this._LifeCycleState;
			}
			set {
				this._LifeCycleState = value;
			}
		}

		public System.Nullable<System.DateTime> LifeCycleStateChangeDate { 
			get {
				if (((this._LifeCycleStateChangeDate.HasValue == true) 
							&& (this._LifeCycleStateChangeDate.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._LifeCycleStateChangeDate = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._LifeCycleStateChangeDate.Value, System.DateTimeKind.Utc)));
				}
				return this._LifeCycleStateChangeDate;
			}
			set {
				this._LifeCycleStateChangeDate = value;
				if (((this._LifeCycleStateChangeDate.HasValue == true) 
							&& (this._LifeCycleStateChangeDate.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._LifeCycleStateChangeDate = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._LifeCycleStateChangeDate.Value, System.DateTimeKind.Utc)));
				}
			}
		}

		public System.Nullable<bool> HasReapedStreams { 
			get {
				return this._HasReapedStreams;
			}
			set {
				this._HasReapedStreams = value;
			}
		}

		public PlayableObjectType PlayableObjectType { 
			get {
				return this._PlayableObjectType;
			}
			set {
				this._PlayableObjectType = value;
			}
		}

		public string DeletedByUserKey { 
			get {
				return this._DeletedByUserKey;
			}
			set {
				this._DeletedByUserKey = value;
			}
		}

		public bool ShowCopyrightNotice { 
			get {
				return this._ShowCopyrightNotice;
			}
			set {
				this._ShowCopyrightNotice = value;
			}
		}

		/// <summary>
		/// Setting this status does not touch ViewerEditorDehydrationStatusChangeDate. Unlike the
		/// editor and rendition pairs, the two halves here are set separately.
		/// </summary>
		public HydrationStatus ViewerEditorDehydrationStatus { 
			get {
				return this._ViewerEditorDehydrationStatus;
			}
			set {
				this._ViewerEditorDehydrationStatus = value;
			}
		}

		/// <summary>
		/// Applies the same null-aware Utc re-tagging as ModificationTime, on both set and get.
		/// </summary>
		public System.Nullable<System.DateTime> ViewerEditorDehydrationStatusChangeDate { 
			get {
				if (((this._ViewerEditorDehydrationStatusChangeDate.HasValue == true) 
							&& (this._ViewerEditorDehydrationStatusChangeDate.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._ViewerEditorDehydrationStatusChangeDate = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._ViewerEditorDehydrationStatusChangeDate.Value, System.DateTimeKind.Utc)));
				}
				return this._ViewerEditorDehydrationStatusChangeDate;
			}
			set {
				this._ViewerEditorDehydrationStatusChangeDate = value;
				if (((this._ViewerEditorDehydrationStatusChangeDate.HasValue == true) 
							&& (this._ViewerEditorDehydrationStatusChangeDate.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._ViewerEditorDehydrationStatusChangeDate = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._ViewerEditorDehydrationStatusChangeDate.Value, System.DateTimeKind.Utc)));
				}
			}
		}

		public System.Nullable<HydrationStatus> HlsPodcastDehydrationStatus { 
			get {
				return this._HlsPodcastDehydrationStatus;
			}
			set {
				this._HlsPodcastDehydrationStatus = value;
			}
		}

		public System.Nullable<System.DateTime> HlsPodcastDehydrationStatusChangeDate { 
			get {
				if (((this._HlsPodcastDehydrationStatusChangeDate.HasValue == true) 
							&& (this._HlsPodcastDehydrationStatusChangeDate.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._HlsPodcastDehydrationStatusChangeDate = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._HlsPodcastDehydrationStatusChangeDate.Value, System.DateTimeKind.Utc)));
				}
				return this._HlsPodcastDehydrationStatusChangeDate;
			}
			set {
				this._HlsPodcastDehydrationStatusChangeDate = value;
				if (((this._HlsPodcastDehydrationStatusChangeDate.HasValue == true) 
							&& (this._HlsPodcastDehydrationStatusChangeDate.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._HlsPodcastDehydrationStatusChangeDate = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._HlsPodcastDehydrationStatusChangeDate.Value, System.DateTimeKind.Utc)));
				}
			}
		}

		public System.Nullable<System.Guid> CopiedFromSessionPublicId { 
			get {
				return this._CopiedFromSessionPublicId;
			}
			set {
				this._CopiedFromSessionPublicId = value;
			}
		}

		public System.Nullable<bool> FilesCopied { 
			get {
				return this._FilesCopied;
			}
			set {
				this._FilesCopied = value;
			}
		}

		public System.Nullable<int> LowerBitratePurgeState { 
			get {
				return this._LowerBitratePurgeState;
			}
			set {
				this._LowerBitratePurgeState = value;
			}
		}

		public System.Nullable<double> ScheduledStartTime { 
			get {
				return this._ScheduledStartTime;
			}
			set {
				this._ScheduledStartTime = value;
			}
		}

		public System.Nullable<bool> DontSendInitialEncodingEmail { 
			get {
				return this._DontSendInitialEncodingEmail;
			}
			set {
				this._DontSendInitialEncodingEmail = value;
			}
		}

		public System.Nullable<Talmevel.Data.ArchivalStorageStatus> DataArchivalStorageStatus { 
			get {
				return this._DataArchivalStorageStatus;
			}
			set {
				this._DataArchivalStorageStatus = value;
			}
		}

		public System.Nullable<System.Guid> DataArchiveFileId { 
			get {
				return this._DataArchiveFileId;
			}
			set {
				this._DataArchiveFileId = value;
			}
		}

		/// <summary>
		/// Applies the same null-aware re-tagging as ModificationTime. DataArchiveFileId and
		/// DataArchiveStorageClass are set separately.
		/// </summary>
		public System.Nullable<System.DateTime> DataArchiveChangeDate { 
			get {
				if (((this._DataArchiveChangeDate.HasValue == true) 
							&& (this._DataArchiveChangeDate.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._DataArchiveChangeDate = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._DataArchiveChangeDate.Value, System.DateTimeKind.Utc)));
				}
				return this._DataArchiveChangeDate;
			}
			set {
				this._DataArchiveChangeDate = value;
				if (((this._DataArchiveChangeDate.HasValue == true) 
							&& (this._DataArchiveChangeDate.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._DataArchiveChangeDate = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._DataArchiveChangeDate.Value, System.DateTimeKind.Utc)));
				}
			}
		}

		public System.Nullable<Talmevel.Storage.ContentStore.Common.StorageClass> DataArchiveStorageClass { 
			get {
				return this._DataArchiveStorageClass;
			}
			set {
				this._DataArchiveStorageClass = value;
			}
		}

		/// <summary>
		/// Applies the same re-tagging; null means no access time is recorded.
		/// </summary>
		public System.Nullable<System.DateTime> LastDataStorageAccessTime { 
			get {
				if (((this._LastDataStorageAccessTime.HasValue == true) 
							&& (this._LastDataStorageAccessTime.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._LastDataStorageAccessTime = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._LastDataStorageAccessTime.Value, System.DateTimeKind.Utc)));
				}
				return this._LastDataStorageAccessTime;
			}
			set {
				this._LastDataStorageAccessTime = value;
				if (((this._LastDataStorageAccessTime.HasValue == true) 
							&& (this._LastDataStorageAccessTime.Value.Kind == System.DateTimeKind.Unspecified))) {
					this._LastDataStorageAccessTime = ((System.Nullable<System.DateTime>)(System.DateTime.SpecifyKind(this._LastDataStorageAccessTime.Value, System.DateTimeKind.Utc)));
				}
			}
		}

		public System.Nullable<double> StartTime { 
			get {
				return this._StartTime;
			}
			set {
				this._StartTime = value;
			}
		}

		public System.Nullable<double> EndTime { 
			get {
				return this._EndTime;
			}
			set {
				this._EndTime = value;
			}
		}

		public System.Nullable<int> TimeType { 
			get {
				return this._TimeType;
			}
			set {
				this._TimeType = value;
			}
		}

        /// <summary>
        /// Sets the editor dehydration status for this session.
        /// </summary>
        public void SetEditorHydrationStatus(HydrationStatus newStatus)
        {
            // Status and stamp are written together, so the change date matches the latest status
            // set through this method. UtcNow already has Kind Utc, so no re-tagging is needed.
            this._EditorDehydrationStatusInternal = newStatus;
            this._EditorDehydrationStatusChangeDateInternal = System.DateTime.UtcNow;
        }

        /// <summary>
        /// The getter returns the stored status. The setter is marked Obsolete with error true, so
        /// any code assigning this property fails to compile and must call SetEditorHydrationStatus
        /// instead.
        /// </summary>
        public System.Nullable<HydrationStatus> EditorDehydrationStatus { 
			get {
				return this._EditorDehydrationStatusInternal;
			}
			[System.Obsolete("Use SetEditorHydrationStatus instead", true)]
			set {
				this._EditorDehydrationStatusInternal = value;
			}
		}

		/// <summary>
		/// Returns the stored stamp as is. Unlike the other date properties there is no Kind
		/// re-tagging here, so a value that arrives with Kind Unspecified keeps it.
		/// </summary>
		public System.Nullable<System.DateTime> EditorDehydrationStatusChangeDate {
			get
			{
				return this._EditorDehydrationStatusChangeDateInternal;
			}
			[System.Obsolete("Use SetEditorHydrationStatus instead", true)]
			set
			{
				this._EditorDehydrationStatusChangeDateInternal = value;
			}
		}

        /// <summary>
        /// Sets the rendition dehydration status for this session.
        /// </summary>
        public void SetRenditionHydrationStatus(HydrationStatus newStatus)
        {
            // Rendition counterpart of SetEditorHydrationStatus: the status is written first, then
            // a UtcNow stamp, so both reflect the same call.
            this._RenditionDehydrationStatusInternal = newStatus;
            this._RenditionDehydrationStatusChangeDateInternal = System.DateTime.UtcNow;
        }

        /// <summary>
        /// The setter is an obsolete-as-error member, so writes go through
        /// SetRenditionHydrationStatus. This keeps the status and its change date from being set
        /// apart in compiled code.
        /// </summary>
        public System.Nullable<HydrationStatus> RenditionDehydrationStatus { 
			get {
				return this._RenditionDehydrationStatusInternal;
			}
			[System.Obsolete("Use SetRenditionHydrationStatus instead", true)]
			set {
				this._RenditionDehydrationStatusInternal = value;
			}
		}

		/// <summary>
		/// Read-only in compiled code for the same reason. The value is returned as stored, with no
		/// Kind handling.
		/// </summary>
		public System.Nullable<System.DateTime> RenditionDehydrationStatusChangeDate {
			get {
				return this._RenditionDehydrationStatusChangeDateInternal;
			}
			[System.Obsolete("Use SetRenditionHydrationStatus instead", true)]
			set {
				this._RenditionDehydrationStatusChangeDateInternal = value;
			}
		}
		#region "SessionExtendedProperties"
		/// <summary>
		/// Declares no members and serializes as an empty element under ExtendedProperties.
		/// </summary>
		[System.Runtime.Serialization.DataContract()]
		public class SessionExtendedProperties {
			}
		#endregion
	}
}
