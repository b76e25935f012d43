using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

using Talmevel.Data.Core.Models;
using Talmevel.Shared;

namespace Talmevel.Data
{
    /// <summary>
    /// A class containing deliveries and associated data (for the UI)
    /// </summary>
    [DataContract( Name = "Delivery" )]
    public class SimpleDelivery
    {
        /// <summary>
        /// Delivery public ID
        /// </summary>
        [DataMember( Name = "DeliveryPublicID" )]
        public Guid PublicID { get; set; }

        /// <summary>
        /// Session public ID
        /// </summary>
        [DataMember( Name = "SessionPublicID" )]
        public Guid SessionPublicID { get; set; }

        /// <summary>
        /// The id of the sessionFile, used for iframe embedding
        /// </summary>
        [DataMember( Name = "SessionFileId" )]
        public Guid SessionFileId { get; set; }

        /// <summary>
        /// Session abstract
        /// </summary>
        [DataMember( Name = "SessionAbstract" )]
        public string SessionAbstract { get; set; }

        /// <summary>
        /// Session identifier
        /// </summary>
        [DataMember( Name= "Identifier")]
        public string Identifier { get; set; }

        /// <summary>
        /// Whether or not there are any links associated with the session.
        /// This is only used for iframe embedding
        /// </summary>
        [DataMember( Name = "HasAnyLinks" )]
        public bool HasAnyLinks;

        /// <summary>
        /// Streams contained in the delivery
        /// </summary>
        [DataMember( Name = "Streams" ) ]
        public SimpleStream[] Streams { get; set; }

        /// <summary>
        /// Podcast streams (written to Podcast XmlDocument for the given delivery)
        /// </summary>
        [DataMember(Name = "PodcastStreams")]
        public SimpleStream[] PodcastStreams { get; set; }

        /// <summary>
        /// Event targets associated with the delivery
        /// </summary>
        [DataMember( Name = "EventTargets") ]
        public SimpleEventTarget[] EventTargets { get; set; }

        /// <summary>
        /// Timestamps associated with this delivery
        /// </summary>
        [DataMember( Name = "Timestamps") ]
        public SimpleTimestamp[] Timestamps { get; set; }

        /// <summary>
        /// Session group public ID
        /// </summary>
        [DataMember( Name = "SessionGroupPublicID") ]
        public Guid? SessionGroupPublicID { get; set; }

        /// <summary>
        /// Session group short name
        /// </summary>
        [DataMember( Name = "SessionGroupShortName") ]
        public string SessionGroupShortName { get; set; }

        /// <summary>
        /// Session group long name
        /// </summary>
        [DataMember( Name = "SessionGroupLongName") ]
        public string SessionGroupLongName { get; set; }

        /// <summary>
        /// Session group abstract
        /// </summary>
        [DataMember( Name = "SessionGroupAbstract") ]
        public string SessionGroupAbstract { get; set; }

        /// <summary>
        /// URL of next delivery (linear webcasts only)
        /// </summary>
        [DataMember( Name = "NextDeliveryUrl") ]
        public string NextDeliveryUrl { get; set; }

        /// <summary>
        /// Title of next delivery (linear webcasts only)
        /// </summary>
        [DataMember( Name = "NextDeliveryTitle") ]
        public string NextDeliveryTitle { get; set; }

        /// <summary>
        /// Description of next delivery (linear webcasts only)
        /// </summary>
        [DataMember( Name = "NextDeliveryDescription") ]
        public string NextDeliveryDescription { get; set; }

        /// <summary>
        /// Duration (in seconds) of next delivery (linear webcasts only)
        /// </summary>
        [DataMember( Name = "NextDeliveryDuration") ]
        public double NextDeliveryDuration { get; set; }

        /// <summary>
        /// Thumbnail URL of next delivery (linear webcasts only)
        /// </summary>
        [DataMember( Name = "NextDeliveryThumbUrl") ]
        public string NextDeliveryThumbUrl { get; set; }

        /// <summary>
        /// ID of next delivery (linear webcasts only)
        /// </summary>
        [DataMember( Name = "NextDeliveryID") ]
        public Guid? NextDeliveryId { get; set; }

        /// <summary>
        /// True if the next delivery is being broadcasted live right now, otherwise false (linear webcasts only)
        /// </summary>
        [DataMember( Name = "NextDeliveryIsLive") ]
        public bool NextDeliveryIsLive { get; set; }

        /// <summary>
        /// Name of the session associated with the delivery
        /// </summary>
        [DataMember( Name = "SessionName") ]
        public string SessionName { get; set; }

        /// <summary>
        /// Session Start Time associated with the delivery
        /// </summary>
        [DataMember( Name = "SessionStartTime" ) ]
        public double SessionStartTime { get; set; }

        /// <summary>
        /// Whether or not the delivery is a broadcast
        /// </summary>
        [DataMember( Name = "IsBroadcast") ]
        public bool IsBroadcast { get; set; }

        /// <summary>
        /// Whether or not the broadcast (if it is one) is active
        /// </summary>
        [DataMember( Name = "IsActiveBroadcast") ]
        public bool IsActiveBroadcast { get; set; }

        /// <summary>
        /// The type (e.g. Rtp, TelligentMedia) of broadcast being viewed
        /// </summary>
        [DataMember( Name = "BroadcastType") ]
        public BroadcastType BroadcastType { get; set; }

        /// <summary>
        /// Whether or not the session has been started
        /// </summary>
        [DataMember( Name = "IsStarted") ]
        public bool IsStarted { get; set; }

        /// <summary>
        /// Whether or not the session has been opened (e.g. if recording as not ended it is not open)
        /// </summary>
        [DataMember( Name = "IsOpen") ]
        public bool IsOpen { get; set; }

        /// <summary>
        /// Whether or not the viewer-centric encode has finished
        /// </summary>
        [DataMember( Name = "IsViewerEncodeComplete") ]
        public bool IsViewerEncodeComplete { get; set; }

        /// <summary>
        /// Whether or not the viewer-centric encode is available
        /// </summary>
        [DataMember( Name = "IsViewerEncodeAvailable" ) ]
        public bool IsViewerEncodeAvailable { get; set; }

        /// <summary>
        /// Whether or not the Audio-Podcast encode has finished
        /// </summary>
        [DataMember(Name = "IsAudioPodcastEncodeComplete")]
        public bool IsAudioPodcastEncodeComplete { get; set; }

        /// <summary>
        /// Whether or not the podcast encode has finished
        /// </summary>
        [DataMember( Name = "IsPodcastEncodeComplete") ]
        public bool IsPodcastEncodeComplete { get; set; }

        /// <summary>
        /// Whether or not the tablet-centric encode has finished
        /// </summary>
        [DataMember( Name= "IsTabletEncodeComplete") ]
        public bool IsTabletEncodeComplete { get; set; }

        /// <summary>
        /// Whether or not the viewer session is ready for editing (viewer streams exist)
        /// </summary>
        [DataMember( Name = "IsReadyForEditing") ]
        public bool IsReadyForEditing { get; set; }

        /// <summary>
        /// Whether or not the viewer session is a reference copy (<see cref="SessionType.ViewerFileSessionAsFileRoot"/>)
        /// </summary>
        [DataMember( Name = "IsReferenceCopy") ]
        public bool IsReferenceCopy { get; set; }

        /// <summary>
        /// Whether or not the rehydration activity can be used.
        /// </summary>
        [DataMember(Name = "RehydrationAvailable")]
        public bool RehydrationAvailable { get; set; }

        /// <summary>
        /// Duration (in seconds) of delivery
        /// </summary>
        [DataMember( Name = "TotalSeconds") ]
        public double Duration { get; set; }

        /// <summary>
        /// Whether or not SeekOnFirstView is enabled for the given delivery
        /// </summary>
        [DataMember( Name = "DisableSeekOnFirstView")]
        public bool? DisableSeekOnFirstView;

        /// <summary>
        /// Whether or not View Notes can be published to Blackboard
        /// </summary>
        [DataMember( Name = "AllowPublishNotes") ]
        public bool AllowPublishNotes { get; set; }

        /// <summary>
        /// Array of contributors associated with this delivery
        /// </summary>
        [DataMember( Name = "Contributors") ]
        public Contributor[] Contributors { get; set; }

        /// <summary>
        /// Owner's ID
        /// </summary>
        [DataMember( Name = "OwnerUserID") ]
        public Guid OwnerId { get; set; }

        /// <summary>
        /// Owner's display name
        /// </summary>
        [DataMember( Name = "OwnerDisplayName") ]
        public string OwnerDisplayName { get; set; }

        /// <summary>
        /// Owner's bio/additional info
        /// </summary>
        [DataMember( Name = "OwnerBio") ]
        public string OwnerBio { get; set; }

        /// <summary>
        /// Whether the owner's storage is at or above its upload quota
        /// </summary>
        [DataMember( Name = "OwnerIsOverQuota")]
        public bool OwnerIsOverQuota { get; set; }

        /// <summary>
        /// Array of public notes that the viewer has permission to see
        /// </summary>
        [DataMember( Name = "PublicNotesStreams") ]
        public string[] PublicNotesStreams { get; set; }

        /// <summary>
        /// Whether or there is a quiz associated with this delivery
        /// </summary>
        [DataMember( Name = "HasQuiz")]
        public bool HasQuiz { get; set; }

        /// <summary>
        /// The time offset of the first quiz associated with this delivery
        /// </summary>
        [DataMember( Name = "FirstQuizOffset")]
        public double FirstQuizOffset { get; set; }

        /// <summary>
        /// Whether or this delivery has associated captions
        /// </summary>
        [DataMember( Name = "HasCaptions")]
        public bool HasCaptions { get; set; }

        /// <summary>
        /// Whether or this delivery has associated Audio Descriptions
        /// </summary>
        [DataMember( Name = "HasAudioDescriptions")]
        public bool HasAudioDescriptions { get; set; }

        /// <summary>
        /// Array of available language enums for this delivery's captions
        /// </summary>
        [DataMember( Name = "AvailableLanguages" ) ]
        public Nullable<ContentLanguage>[] AvailableLanguages { get; set; }

        /// <summary>
        /// Array of available language enums for this delivery's Audio Descriptions
        /// </summary>
        [DataMember(Name = "AvailableAudioDescriptionLanguages")]
        public Nullable<ContentLanguage>[] AvailableAudioDescriptionLanguages { get; set; }

        /// <summary>
        /// The average rating of the delivery
        /// </summary>
        [DataMember( Name = "AverageRating" ) ]
        public double AverageRating { get; set; }

        /// <summary>
        /// The number of stars in the average rating
        /// </summary>
        [DataMember( Name = "RatingCount" ) ]
        public int RatingCount { get; set; }

        /// <summary>
        /// Denotes if the Primary stream is purely audio (no video stream present)
        /// </summary>
        [DataMember( Name = "IsPrimaryAudioOnly" )]
        public bool IsPrimaryAudioOnly { get; set; }

        /// <summary>
        /// Denotes if the broadcast is over by an administrator
        /// </summary>
        [DataMember( Name = "BroadcastEnded")]
        public bool BroadcastEnded { get; set; }

        /// <summary>
        /// Denotes if the broadcast is over due to an interrupt
        /// </summary>
        [DataMember( Name = "BroadcastInterrupted")]
        public bool BroadcastInterrupted { get; set; }

        /// <summary>
        /// Whether or not Audio Descriptions are enabled for this session
        /// </summary>
        [DataMember(Name = "AudioDescriptionsEnabled")]
        public bool AudioDescriptionsEnabled { get; set; }

        /// <summary>
        /// When true the Discussion is enabled for the delivery
        /// </summary>
        [DataMember(Name = "DiscussionEnabled")]
        public bool DiscussionEnabled { get; set; }

        /// <summary>
        /// Indicates whether the session has any spliced streams
        /// </summary>
        [DataMember(Name = "HasSplices")]
        public bool HasSplices { get; set; }

        /// <summary>
        /// Indicates whether the main encode has been purged
        /// </summary>
        [DataMember(Name = "IsPurgedEncode")]
        public bool IsPurgedEncode { get; set; }

        /// <summary>
        /// Indicates whether the session encoded via legacy backend has been purged
        /// </summary>
        [DataMember(Name = "IsPurgedLegacyEncode")]
        public bool IsPurgedLegacyEncode { get; set; }

        /// <summary>
        /// Indicates whether the viewer needs to use the advanced editor or can use the lightweight editor
        /// </summary>
        [DataMember(Name = "RequiresAdvancedEditor")]
        public bool RequiresAdvancedEditor { get; set; }

        /// <summary>
        /// Array of permissions
        /// </summary>
        [DataMember( Name = "Permissions")]
        public bool[] Permissions { get; set; }

        /// <summary>
        /// Tags visible on the delivery; copied by reference in Clone.
        /// </summary>
        [DataMember( Name = "Tags")]
        public SimpleTag[] Tags { get; set; }

        /// <summary>
        /// Indicates whether or not to normalize the audio output (not currently implemented).
        /// </summary>
        [DataMember(Name = "NormalizeVolume")]
        public bool NormalizeVolume { get; set; }

        /// <summary>
        /// Source delivery id
        /// </summary>
        [DataMember(Name = "SourceDeliveryId")]
        public Guid? SourceDeliveryId { get; set; }

        /// <summary>
        /// Clone data
        /// </summary>
        public SimpleDelivery Clone()
        {
            // Shallow copy: arrays such as Streams, Tags, Permissions and Contributors are shared
            // with the source, so trimming or replacing an array on the clone is safe but mutating
            // an element in place affects both objects.
            var delivery = new SimpleDelivery
            {
                AllowPublishNotes = AllowPublishNotes,
                AudioDescriptionsEnabled = AudioDescriptionsEnabled,
                AverageRating = AverageRating,
                BroadcastEnded = BroadcastEnded,
                BroadcastInterrupted = BroadcastInterrupted,
                BroadcastType = BroadcastType,
                Contributors = Contributors,
                DisableSeekOnFirstView = DisableSeekOnFirstView,
                DiscussionEnabled = DiscussionEnabled,
                Duration = Duration,
                EventTargets = EventTargets,
                HasQuiz = HasQuiz,
                FirstQuizOffset = FirstQuizOffset,
                HasCaptions = HasCaptions,
                HasAudioDescriptions = HasAudioDescriptions,
                AvailableLanguages = AvailableLanguages,
                AvailableAudioDescriptionLanguages = AvailableAudioDescriptionLanguages,
                HasSplices = HasSplices,
                Identifier = Identifier,
                IsActiveBroadcast = IsActiveBroadcast,
                IsAudioPodcastEncodeComplete = IsAudioPodcastEncodeComplete,
                IsBroadcast = IsBroadcast,
                IsOpen = IsOpen,
                IsPodcastEncodeComplete = IsPodcastEncodeComplete,
                IsPrimaryAudioOnly = IsPrimaryAudioOnly,
                IsPurgedEncode = IsPurgedEncode,
                IsPurgedLegacyEncode = IsPurgedLegacyEncode,
                IsReadyForEditing = IsReadyForEditing,
                IsReferenceCopy = IsReferenceCopy,
                RehydrationAvailable = RehydrationAvailable,
                IsStarted = IsStarted,
                IsTabletEncodeComplete = IsTabletEncodeComplete,
                IsViewerEncodeComplete = IsViewerEncodeComplete,
                IsViewerEncodeAvailable = IsViewerEncodeAvailable,
                NextDeliveryDescription = NextDeliveryDescription,
                NextDeliveryDuration = NextDeliveryDuration,
                NextDeliveryId = NextDeliveryId,
                NextDeliveryIsLive = NextDeliveryIsLive,
                NextDeliveryThumbUrl = NextDeliveryThumbUrl,
                NextDeliveryTitle = NextDeliveryTitle,
                NextDeliveryUrl = NextDeliveryUrl,
                NormalizeVolume = NormalizeVolume,
                OwnerId = OwnerId,
                OwnerDisplayName = OwnerDisplayName,
                OwnerBio = OwnerBio,
                OwnerIsOverQuota = OwnerIsOverQuota,
                Permissions = Permissions,
                PublicID = PublicID,
                PublicNotesStreams = PublicNotesStreams,
                RatingCount = RatingCount,
                RequiresAdvancedEditor = RequiresAdvancedEditor,
                SessionAbstract = SessionAbstract,
                SessionGroupAbstract = SessionGroupAbstract,
                SessionGroupLongName = SessionGroupLongName,
                SessionGroupPublicID = SessionGroupPublicID,
                SessionGroupShortName = SessionGroupShortName,
                SessionName = SessionName,
                SessionStartTime = SessionStartTime,
                SessionFileId = SessionFileId,
                SessionPublicID = SessionPublicID,
                SourceDeliveryId = SourceDeliveryId,
                Streams = Streams,
                PodcastStreams = PodcastStreams,
                Tags = Tags,
                Timestamps = Timestamps,
                WebcastVersionId = WebcastVersionId
            };
            // Every data member is copied, including the public fields HasAnyLinks is the one
            // exception; a new member must be added here by hand or clones silently get its
            // default.
            return delivery;
        }

        /// <summary>
        /// WebcastVersionId for the given delivery
        /// </summary>
        [DataMember(Name = "WebcastVersionId")]
        public Guid? WebcastVersionId;

        /// <summary>
        /// Replaces Streams with only the streams available at the given time, so callers pass one
        /// shared "now" to keep the result consistent across deliveries.
        /// </summary>
        public void TrimStreamsToAvailableStreamsOnly(DateTime now)
        {
            // Throws if Streams is null; an empty array yields an empty array, and the original
            // array is not modified, so a clone made beforehand keeps the full list.
            Streams = Streams.Where(stream => stream.IsAvailable(now)).ToArray();
        }
    }

    /// <summary>
    /// General information about a delivery useful for generating links to it
    /// </summary>
    [DataContract( Name = "DeliveryInfo")]
    public struct SimpleDeliveryInfo
    {
        /// <summary>
        /// Delivery public ID for the given delivery
        /// </summary>
        [DataMember( Name = "PublicID")]
        public Guid PublicID { get; set; }

        /// <summary>
        /// Identifier for the given delivery
        /// </summary>
        [DataMember( Name = "Identifier")]
        public string Identifier { get; set; }

        /// <summary>
        /// URL for the viewer for the given delivery
        /// </summary>
        [DataMember( Name = "ViewerUrl")]
        public string Url {get; set; }

        /// <summary>
        /// URL to edit the given session
        /// </summary>
        [DataMember( Name = "EditUrl")]
        public string EditUrl { get; set; }

        /// <summary>
        /// URL to open the share settings for the given session
        /// </summary>
        [DataMember( Name = "ShareUrl")]
        public string ShareUrl { get; set; }

        /// <summary>
        /// Status of the given delivery (based on the state of the underlying session)
        /// </summary>
        [DataMember( Name= "Status")]
        public string Status { get; set; }

        /// <summary>
        /// This will tell us if user can view the public delivery
        /// </summary>
        [DataMember(Name = "IsViewable")]
        public bool IsViewable { get; set; }
    }

    /// <summary>
    /// Info to register a session
    /// </summary>
    [DataContract( Name = "SessionRegInfo")]
    public class SessionRegInfo
    {
        /// <summary>
        /// Session group the session should be a part of
        /// </summary>
        [DataMember(Name="sessionGroupID")]
        public Guid sessionGroupID { get; set; }
        /// <summary>
        /// Name to register the session with
        /// </summary>
        [DataMember(Name = "sessionName")]
        public string sessionName { get; set; }
        /// <summary>
        /// Whether or not the session is a broadcast
        /// </summary>
        [DataMember(Name = "isBroadcast")]
        public bool isBroadcast { get; set; }
    }

    /// <summary>
    /// Simple session; minimal data for UI
    /// </summary>
    [DataContract( Name = "Session")]
    public class SimpleSession
    {
        /// <summary>
        /// Session ID in the database
        /// </summary>
        [DataMember(Name="ID")]
        public int ID { get; set; }
        /// <summary>
        /// Session public ID
        /// </summary>
        [DataMember(Name = "PublicID")]
        public Guid publicID { get; set; }
        /// <summary>
        /// Session group public ID to which the session belongs
        /// </summary>
        [DataMember(Name = "ParentSessionGroupPublicID")]
        public Guid sessionGroupPublicID { get; set; }
        /// <summary>
        /// Creator user's ID
        /// </summary>
        [DataMember(Name = "CreatorUserID")]
        public Guid userID { get; set; }
        /// <summary>
        /// Whether or not the session has been started
        /// </summary>
        [DataMember(Name = "IsStarted")]
        public bool isStarted { get; set; }
        /// <summary>
        /// Whether or not the session is 'active'
        /// </summary>
        [DataMember(Name = "IsPackaged")]
        public bool isPackaged { get; set; }
        /// <summary>
        /// Session long name
        /// </summary>
        [DataMember(Name = "LongName")]
        public string longName { get; set; }
        /// <summary>
        /// Session group long name
        /// </summary>
        [DataMember(Name = "ParentSessionGroupLongName")]
        public string sessionGroupName { get; set; }
        /// <summary>
        /// Whether or not the session is a broadcast session
        /// </summary>
        [DataMember(Name = "IsBroadcast")]
        public bool isBroadcast { get; set; }
        /// <summary>
        /// Contained simple deliveries
        /// </summary>
        [DataMember(Name = "Deliveries")]
        public List<SimpleDeliveryInfo> deliveries { get; set; }
    }

    /// <summary>
    /// Simple session group; minimal data for UI
    /// </summary>
    [DataContract(Name = "SessionGroup")]
    public class SimpleSessionGroup
    {
        /// <summary>
        /// Session group ID
        /// </summary>
        [DataMember(Name = "ID")]
        public int ID { get; set; }
        /// <summary>
        /// Session group public ID
        /// </summary>
        [DataMember(Name = "PublicID")]
        public Guid publicID { get; set; }
        /// <summary>
        /// Session group short name
        /// </summary>
        [DataMember(Name = "ShortName")]
        public string shortName { get; set; }
        /// <summary>
        /// Session group long name
        /// </summary>
        [DataMember(Name = "LongName")]
        public string longName { get; set; }
        /// <summary>
        /// Whether or not the session group is active
        /// </summary>
        [DataMember(Name = "IsActive")]
        public bool isActive { get; set; }
        /// <summary>
        /// Contained simple sessions
        /// </summary>
        [DataMember(Name = "Sessions")]
        public List<SimpleSession> sessions { get; set; }
        /// <summary>
        /// URL of the folder's list view, serialized under the lowercase name "listUrl" unlike the
        /// other members.
        /// </summary>
        [DataMember(Name = "listUrl")]
        public string listUrl { get; set; }
    }

    /// <summary>
    /// Information needed to record to a session
    /// </summary>
    [DataContract( Name = "RecordingRegInfo") ]
    public class RecordingRegInfo
    {
        /// <summary>
        /// Session
        /// </summary>
        [DataMember(Name = "session")]
        public SimpleSession session { get; set; }

        /// <summary>
        /// Streams to record to
        /// </summary>
        [DataMember(Name = "streams")]
        public List<SimpleStream> streams { get; set; }

        /// <summary>
        /// How often to send heartbeats to the remote recorder
        /// </summary>
        [DataMember(Name = "heartbeatIntervalSecs")]
        public int heartbeatIntervalSecs { get; set; }
    }
}
