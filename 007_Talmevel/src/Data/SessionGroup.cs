using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;
using FolderType = Talmevel.Data.Core.Models.FolderType;
using Data = Talmevel.Data;

namespace Talmevel.Data
{
    /// <summary>
    /// The information that is transferred between the API WCF and the thin-client over the wire
    /// when saving and loading archival data for a single session group.
    /// NOTE: All constructor paramaters must be nullable to ensure that deserializing to a previous version of the class will succeed.
    /// </summary>
    [DataContract( Name = "ArchivalSessionGroup")]
    public class ArchivalSessionGroup : VersionableContract
    {
        /// <summary>
        /// Active session group lifecyclestate
        /// </summary>
        [DataMember ( Name="LifeCycleState" )] 
        public LifeCycleState LifeCycleState;

        /// <summary>
        /// Session group ID that this information pertains to.  Use 0 if creating a new entry.
        /// </summary>
        [DataMember ( Name="ID" )]          
        public int ID { get; set; }
        /// <summary>
        /// Long name
        /// </summary>
        [DataMember ( Name="LongName" )]    
        public string LongName { get; set; }
        /// <summary>
        /// Abstract
        /// </summary>
        [DataMember ( Name="Abstract" )]    
        public string Abstract { get; set; }
        /// <summary>
        /// Creator user ID
        /// </summary>
        [DataMember ( Name="CreatorUserID" )]
        public Guid CreatorUserID { get; set; }
        /// <summary>
        /// Whether the session group is active; the first API constructor sets this to true
        /// alongside LifeCycleState.Active.
        /// </summary>
        [DataMember ( Name="IsActive" )]    
        public bool IsActive { get; set; }

        //---- NEW IN ACL ----
        /// <summary>
        /// ACL ID
        /// </summary>
        [DataMember ( Name="AclID" )]       
        public int? AclID { get; set; }

        // Prevent deserialization of the old version of the UseAcl data member while not breaking serialization of the class if needed.
        /// <summary>
        /// Use acl?
        /// </summary>
        [Obsolete( "BUGBUG: 31945: stop using obsolete sessiongroup and session members" )]
        [DataMember( Name="UseAcl", EmitDefaultValue = false)]
#pragma warning disable CS0618
        private bool? UseAcl { get; set; }
#pragma warning restore CS0618
        /// <summary>
        /// Is public
        /// </summary>
        [Obsolete( "BUGBUG: 31945: stop using obsolete sessiongroup and session members" )]
        [DataMember( Name="IsPublic", EmitDefaultValue = false)]
        public bool? IsPublic { get; private set; }
        //--------------------

        /// <summary>
        /// Public ID
        /// </summary>
        [DataMember ( Name="PublicID" )]    
        public Guid PublicID { get; set; }
        /// <summary>
        /// Parent ID
        /// </summary>
        [DataMember ( Name="ParentID" )]    
        public Guid? ParentID { get; set; }
        /// <summary>
        /// Is dropbox session group
        /// </summary>
        [DataMember ( Name="IsDropbox" )]
        public bool IsDropbox { get; set; }
        /// <summary>
        /// Is the dropbox session group viewable
        /// </summary>
        [DataMember ( Name="IsDropboxViewable" )]
        public bool IsDropboxViewable { get; set; }
        /// <summary>
        /// Null means the podcast feed setting was not supplied, distinct from explicitly disabled.
        /// </summary>
        [DataMember ( Name="PodcastFeedsEnabled" )]
        public bool? PodcastFeedsEnabled { get; set; }

        /// <summary>
        /// "HasSpecifiedOrder" in backend
        /// </summary>
        [DataMember ( Name="DeliveriesHaveSpecifiedOrder")]
        public bool DeliveriesHaveSpecifiedOrder { get; set; }

        /// <summary>
        /// Start of the availability window; null means no lower bound was set.
        /// </summary>
        [DataMember ( Name="AvailabilityWindowStart")]
        public DateTime? AvailabilityWindowStart { get; set; }
        /// <summary>
        /// End of the availability window; null means no upper bound was set.
        /// </summary>
        [DataMember ( Name="AvailabilityWindowEnd")]
        public DateTime? AvailabilityWindowEnd { get; set; }
        /// <summary>
        /// Whether publishing to this group needs approval.
        /// </summary>
        [DataMember ( Name="RequiresApproval")]
        public bool RequiresApproval { get; set; }
        /// <summary>
        /// Default download permission for the group; null when not specified.
        /// </summary>
        [DataMember ( Name="DownloadEnabledDefault")]
        public Data.DownloadAuthorizationGroup? DownloadEnabledDefault { get; set; }

        /// <summary>
        /// Podcast category as a raw integer; null when none is set.
        /// </summary>
        [DataMember( Name="PodcastItunesUCategory" )]
        public int? PodcastItunesUCategory  { get; set; }

        /// <summary>
        /// Mirrors the delivery-level AllowPublishNotes setting at the folder level.
        /// </summary>
        [DataMember( Name="AllowViewerPublishNotes" )]
        public bool AllowViewerPublishNotes { get; set; }

        /// <summary>
        /// Transcript provider carried as an integer rather than an enum, so unknown values survive
        /// the round trip; null means none.
        /// </summary>
        [DataMember( Name="AutoTranscriptProvider" )]
        public int? AutoTranscriptProviderAsInt { get; set; }

        /// <summary>
        /// Folder type; nullable so older payloads without it still deserialize.
        /// </summary>
        [DataMember( Name="FolderType" )]
        public FolderType? FolderType  { get; set; }

        /// <summary>
        /// Whether viewer notifications are mailed for this folder.
        /// </summary>
        [DataMember(Name="MailViewerNotifications")]
        public bool MailViewerNotifications  { get; set; }

        /// <summary>
        /// Public ID of the transcript provider instance; null when no instance is set.
        /// </summary>
        [DataMember(Name="AutoTranscriptProviderInstancePublicId")]
        public Guid? AutoTranscriptProviderInstancePublicId { get; set; }

        /// <summary>
        /// Department this session group is in.
        /// </summary>
        [DataMember(Name = "Department")]
        public ArchivalDepartment Department { get; set; }

        /// <summary>
        /// Sessions in this session group
        /// </summary>
        [DataMember ( Name="Sessions" ) ]
        public List<ArchivalSession> Sessions { get; set; }

        /// <summary>
        /// Constructor to be used when we are creating a session group for the purpose of adding a new one in the database.
        /// Merely includes information that is actually used in the API path
        /// </summary>
        public ArchivalSessionGroup( Guid publicId, Guid? parentId, String longName, List<ArchivalSession> sessions )
        {
            // This constructor leaves ID at 0, which marks the group as a new entry to create.
            PublicID = publicId;
            ParentID = parentId;
            LongName = longName;
            Sessions = sessions;

            // New groups created through this path always start active, matching IsActive below.
            LifeCycleState = LifeCycleState.Active;
            IsActive = true;
        }

        /// <summary>
        /// Constructor to be used when we are creating a session group for the purpose of adding a new one in the database.
        /// Merely includes information that is actually used in the API path
        /// </summary>
        public ArchivalSessionGroup( Guid publicId, String longName, Guid creatorUserId, List<ArchivalSession> sessions )
        {
            // Unlike the other API constructor, this one sets neither ParentID nor LifeCycleState
            // nor IsActive, so they keep their defaults.
            PublicID      = publicId;
            LongName      = longName;
            CreatorUserID = creatorUserId;
            Sessions      = sessions;
        }

        /// <summary>
        /// Constructor to be used when we are serializing an ArchivalSessionGroup for the purpose of sending to the thin client.
        /// Included all of the parameters that the thin client needs to show the meta information for a session group.
        /// </summary>
        public ArchivalSessionGroup( int id, string longName, string _abstract, Guid creatorUserId, bool isActive, int? aclID, Guid publicID,
            Guid? parentID, bool isDropbox, bool isDropboxViewable, bool? podcastFeedsEnabled, bool deliveriesHaveSpecifiedOrder,
            DateTime? availabilityWindowStart, DateTime? availabilityWindowEnd, bool requiresApproval, DownloadAuthorizationGroup? downloadEnabledDefault,
            int? podcastItunesUCategory, bool allowViewerPublishNotes, int? autoTranscriptProviderAsInt, FolderType? folderType, bool mailViewerNotifications,
            Guid? autoTranscriptProviderInstancePublicId, ArchivalDepartment department, List<ArchivalSession> sessions, LifeCycleState lifeCycleState )
        {
            // Full constructor: each member is assigned directly from its parameter with no
            // validation, so null lists and a null Department pass through unchanged.
            ID = id;
            LongName = longName;
            Abstract = _abstract;
            CreatorUserID = creatorUserId;
            IsActive = isActive;
            AclID = aclID;
            PublicID = publicID;
            ParentID = parentID;
            IsDropbox = isDropbox;
            IsDropboxViewable = isDropboxViewable;
            PodcastFeedsEnabled = podcastFeedsEnabled;
            DeliveriesHaveSpecifiedOrder = deliveriesHaveSpecifiedOrder;
            AvailabilityWindowStart = availabilityWindowStart;
            AvailabilityWindowEnd = availabilityWindowEnd;
            RequiresApproval = requiresApproval;
            DownloadEnabledDefault = downloadEnabledDefault;
            PodcastItunesUCategory = podcastItunesUCategory;
            AllowViewerPublishNotes = allowViewerPublishNotes;
            AutoTranscriptProviderAsInt = autoTranscriptProviderAsInt;
            FolderType = folderType;
            MailViewerNotifications = mailViewerNotifications;
            AutoTranscriptProviderInstancePublicId = autoTranscriptProviderInstancePublicId;
            Department = department;
            Sessions = sessions;
            LifeCycleState = lifeCycleState;
        }

        /// <summary>
        /// Runs after deserialization, turning the legacy UseAcl flag into IsPublic so payloads
        /// from older clients still carry their public setting.
        /// </summary>
        [OnDeserialized]
        private void FixIsPublic( System.Runtime.Serialization.StreamingContext c )
        {
            // Officially set IsPublic to contain information we were deserializing from UseAcl and null out UseAcl so that we stop using it.
#pragma warning disable CS0618 // We need to use the obsolete field here to support serializing from the old class to the new class.
            if ( UseAcl != null )
            {
                // UseAcl true means access is governed by an ACL, so the group is not public;
                // false maps to IsPublic true.
                IsPublic = !UseAcl.Value;
                // Clearing UseAcl together with EmitDefaultValue = false keeps the legacy member
                // from being written out again when the object is re-serialized.
                UseAcl = null;
            }
#pragma warning restore CS0618
        }
    }

    /// <summary>
    /// Department record nested inside ArchivalSessionGroup; with no Name given, the contract name
    /// is the class name.
    /// </summary>
    [DataContract]
    public class ArchivalDepartment : VersionableContract
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public Guid PublicId { get; set; }
        [DataMember]
        public int SessionGroupId { get; set; }
        [DataMember]
        public ArchivalBrand Brand { get; set; }

        /// <summary>
        /// Values are stored as given; Brand may be null.
        /// </summary>
        public ArchivalDepartment( int id, Guid publicId, int sessionGroupId, ArchivalBrand brand )
        {
            Id = id;
            PublicId = publicId;
            SessionGroupId = sessionGroupId;
            Brand = brand;
        }
    }
}
