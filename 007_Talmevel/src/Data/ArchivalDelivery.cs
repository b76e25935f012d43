/*
 * Carries one delivery's data as a data contract, with a constructor that copies its many
 * arguments into same-named members and starts the child collections empty. The audio and video
 * podcast file ids live in two private serialized properties that outside code reaches only
 * through SetPodcastFileID and GetPodcastFileID, chosen by PodcastType. IsVideoEncodeComplete is
 * worked out on each read from IsCompleted, FileID and ViewerMediaFileType. After deserialization,
 * FixIsPublic derives IsPublic from UseAcl and AclInherit when both came in, then clears UseAcl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Talmevel.Data.Core.Models;
using Talmevel.Media;
using Talmevel.Shared;
using Talmevel.Shared.Types;

namespace Talmevel.Data
{
    /// <summary>
    /// Additional info for a delivery in a DTO.
    /// </summary>
    [DataContract]
    public class ArchivalDelivery
    {
        /// <summary>
        /// Chooses which private podcast file id SetPodcastFileID and GetPodcastFileID use; both
        /// methods test only for Video.
        /// </summary>
        public enum PodcastType
        {
            /// <summary>
            /// Audio is the else branch in both methods, so any value other than Video, including
            /// an integer cast to this enum that names no member, reads and writes the audio id.
            /// </summary>
            Audio,

            Video,
        }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public ArchivalDelivery(int id, int sessionId, string identifier, bool isCompleted,
            bool isConfirmed, ViewerEncodeAttributes? viewerEncodeAttribute, int? aclId, Guid publicId, Guid? fileId, Guid? tabletFileID,
            VideoPodcastType? videoPodcastType, MediaFileType? viewerMediaFileType, double? duration, string externalId,
            VideoPodcastPreset? videoPodcastPreset, bool? isISMMediaPreChunked,
            float averageRating, bool hasTabletVideo, XElement tabletUIStates, int sessionGroupId, int converted, int? specifiedOrder, DateTime? availabilityWindowStart, DateTime? availabilityWindowEnd,
            bool? discussionEnabled, TabletEncodeState? tabletEncodeState, DownloadAuthorizationGroup? downloadEnabled, DeliveryCaptionsState? captionsState,
            MediaFileType? videoDownloadPodcastMediaFileType, MediaFileType? videoStreamingPodcastMediaFileType, MediaFileType? videoDownloadTabletMediaFileType,
            MediaFileType? videoStreamingTabletMediaFileType, MediaFileType? audioPodcastMediaFileType,
            HlsDetails? hlsDetails, PodcastDetails? podcastDetails, double defaultThumbnailTime, double? userSetThumbnailTime, Guid? customThumbnailId,
            Talmevel.Data.Core.Models.LifeCycleState lifeCycleState, Guid? copiedFromDeliveryPublicId, bool? filesCopied, Guid? deliveryThumbnailPublicId,
            bool? normalizeVolume, bool? disableSeekOnFirstView)
        {
            // Each argument is stored as given, with no checks, so null strings, a null
            // TabletUIStates or a window whose start is after its end are kept unchanged.
            // SegementSequence, Abstract, Status, Popularity, both podcast file ids and the three
            // obsolete ACL members are not set here and keep their default values.
            ID = id;
            SessionID = sessionId;
            Identifier = identifier;
            IsCompleted = isCompleted;
            IsConfirmed = isConfirmed;
            ViewerEncodeAttribute = viewerEncodeAttribute;
            AclID = aclId;
            PublicID = publicId;
            FileID = fileId;
            TabletFileID = tabletFileID;
            VideoPodcastType = videoPodcastType;
            ViewerMediaFileType = viewerMediaFileType;
            Duration = duration;
            ExternalId = externalId;
            VideoPodcastPreset = videoPodcastPreset;
            IsISMMediaPreChunked = isISMMediaPreChunked;
            AverageRating = averageRating;
            HasTabletVideo = hasTabletVideo;
            TabletUIStates = tabletUIStates;
            SessionGroupID = sessionGroupId;
            Converted = converted;
            SpecifiedOrder = specifiedOrder;
            AvailabilityWindowStart = availabilityWindowStart;
            AvailabilityWindowEnd = availabilityWindowEnd;
            DiscussionEnabled = discussionEnabled;
            TabletEncodeState = tabletEncodeState;
            DownloadEnabled = downloadEnabled;
            CaptionsState = captionsState;
            VideoDownloadPodcastMediaFileType = videoDownloadPodcastMediaFileType;
            VideoStreamingPodcastMediaFileType = videoStreamingPodcastMediaFileType;
            VideoDownloadTabletMediaFileType = videoDownloadTabletMediaFileType;
            VideoStreamingTabletMediaFileType = videoStreamingTabletMediaFileType;
            AudioPodcastMediaFileType = audioPodcastMediaFileType;
            HlsDetails = hlsDetails;
            PodcastDetails = podcastDetails;
            DefaultThumbnailTime = defaultThumbnailTime;
            UserSetThumbnailTime = userSetThumbnailTime;
            CustomThumbnailId = customThumbnailId;
            // These lists start empty rather than null, so code building a delivery in memory can
            // add to them without a null check.
            Cuts = new List<ArchivalCut>();
            DeliveryReferences = new List<ArchivalDeliveryReference>();
            DeliveryRatings = new List<ArchivalDeliveryRating>();
            PlaybackProperties = new List<ArchivalPlaybackProperty>();
            TagReferences = new List<ArchivalTagReference>();
            // A new delivery belongs to no delivery list until a caller assigns one.
            DeliveryList = null;
            LifeCycleState = lifeCycleState;
            CopiedFromDeliveryPublicId = copiedFromDeliveryPublicId;
            FilesCopied = filesCopied;
            DeliveryThumbnailPublicId = deliveryThumbnailPublicId;
            NormalizeVolume = normalizeVolume;
            DisableSeekOnFirstView = disableSeekOnFirstView;
        }

        /// <summary>
        /// DeliveryList and LifeCycleState are public fields rather than properties, and DataMember
        /// serializes them just the same.
        /// </summary>
        [DataMember]
        public ArchivalDeliveryList DeliveryList;

        /// <summary>
        /// The current lifecycle state for the delivery
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.LifeCycleState LifeCycleState;

        /// <summary>
        /// Delivery AID
        /// </summary>
        [DataMember]
        public int ID { get; set; }

        /// <summary>
        /// Session AID
        /// </summary>
        [DataMember]
        public int SessionID { get; set; }

        /// <remarks>
        /// This is an anachronism; it's been deprecated for a long time
        /// and it has been deprecated for a reason. Don't use it.
        /// </remarks>
        [DataMember]
        public DeprecatedSegment[] SegementSequence { get; set; }

        /// <summary>
        /// An ALIAS NAME that we use for retreiving by name in APIs
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Whether the encode has finished.
        /// </summary>
        [DataMember]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Has no DataMember, so it is never sent; the receiving side recomputes it from the three
        /// members that are sent.
        /// </summary>
        public bool IsVideoEncodeComplete
        {
            get
            {
                // All three must hold. For example, IsCompleted true and FileID set but
                // ViewerMediaFileType null gives false.
                return IsCompleted &&
                       FileID.HasValue &&
                       ViewerMediaFileType.HasValue;
            }
        }

        /// <summary>
        /// True if the user has specifically validated this delivery.
        /// </summary>
        [DataMember]
        public bool IsConfirmed { get; set; }

        [DataMember]
        public ViewerEncodeAttributes? ViewerEncodeAttribute { get; set; }

        [DataMember]
        public int? AclID { get; set; }

        /// <summary>
        /// The AID for this session outside of the data layer. This is used as the private name.
        /// </summary>
        [DataMember]
        public Guid PublicID { get; set; }

        [DataMember]
        public Guid? FileID { get; set; }

        /// <summary>
        /// Writes only the slot that podcastType picks and leaves the other one as it was. Passing
        /// null clears that slot; for example, SetPodcastFileID(null, Video) empties the video id
        /// and keeps any audio id.
        /// </summary>
        public void SetPodcastFileID(Guid? fileID, PodcastType podcastType)
        {
            if (podcastType == PodcastType.Video)
            {
                this.VideoPodcastFileID = fileID;
            }
            else
            {
                this.AudioPodcastFileID = fileID;
            }
        }

        /// <summary>
        /// Returns null for a slot that was never set, because the constructor does not fill either
        /// podcast id.
        /// </summary>
        public Guid? GetPodcastFileID(PodcastType podcastType)
        {
            if (podcastType == PodcastType.Video)
            {
                return this.VideoPodcastFileID;
            }
            else
            {
                return this.AudioPodcastFileID;
            }
        }

        /// <summary>
        /// These are private, but DataMember still makes the serializer read and write them, so
        /// their values survive a round trip even though outside code can reach them only through
        /// the two methods above.
        /// </summary>
        [DataMember]
        private Guid? VideoPodcastFileID { get; set; }
        [DataMember]
        private Guid? AudioPodcastFileID { get; set; }

        [DataMember]
        public Guid? TabletFileID { get; set; }

        [DataMember(IsRequired = false)]
        public VideoPodcastType? VideoPodcastType { get; set; }

        [DataMember(IsRequired = false)]
        public MediaFileType? ViewerMediaFileType { get; set; }

        /// <summary>
        /// The constructor does not take Status, so a newly built delivery has 0 here until someone
        /// assigns it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Status { get; set; }

        /// <summary>
        /// EmitDefaultValue = false leaves this member out of the output whenever its value is 0.
        /// </summary>
        [Obsolete]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public double Popularity { get; set; }

        [DataMember(IsRequired = false)]
        public double? Duration { get; set; }

        [DataMember(IsRequired = false)]
        public string ExternalId { get; set; }

        [DataMember(IsRequired = false)]
        public VideoPodcastPreset? VideoPodcastPreset { get; set; }

        [DataMember(IsRequired = false)]
        public bool? IsISMMediaPreChunked { get; set; }

        [DataMember(IsRequired = false)]
        public float AverageRating { get; set; }

        [DataMember(IsRequired = false)]
        public bool HasTabletVideo { get; set; }

        [DataMember(IsRequired = false)]
        public XElement TabletUIStates { get; set; }

        [DataMember(IsRequired = false)]
        public int SessionGroupID { get; set; }

        [DataMember(IsRequired = false)]
        public string Abstract { get; set; }

        [DataMember(IsRequired = false)]
        public int Converted { get; set; }

        [DataMember]
        public int? SpecifiedOrder { get; set; }

        /// <summary>
        /// The data contract serializer does not run this constructor, so if a payload leaves out
        /// any of these lists, the deserialized object holds null rather than an empty list.
        /// </summary>
        [DataMember]
        public List<ArchivalCut> Cuts { get; set; }

        [DataMember]
        public List<ArchivalDeliveryReference> DeliveryReferences { get; set; }

        [DataMember]
        public List<ArchivalDeliveryRating> DeliveryRatings { get; set; }

        [DataMember]
        public List<ArchivalPlaybackProperty> PlaybackProperties { get; set; }

        [DataMember]
        public List<ArchivalTagReference> TagReferences { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? AvailabilityWindowStart { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? AvailabilityWindowEnd { get; set; }

        [DataMember(IsRequired = false)]
        public bool? DiscussionEnabled { get; set; }

        [DataMember(IsRequired = false)]
        public TabletEncodeState? TabletEncodeState { get; set; }

        [DataMember(IsRequired = false)]
        public DownloadAuthorizationGroup? DownloadEnabled { get; set; }

        [DataMember(IsRequired = false)]
        public DeliveryCaptionsState? CaptionsState { get; set; }

        [DataMember(IsRequired = false)]
        public MediaFileType? VideoDownloadPodcastMediaFileType { get; set; }

        [DataMember(IsRequired = false)]
        public MediaFileType? VideoStreamingPodcastMediaFileType { get; set; }

        [DataMember(IsRequired = false)]
        public MediaFileType? VideoDownloadTabletMediaFileType { get; set; }

        [DataMember(IsRequired = false)]
        public MediaFileType? VideoStreamingTabletMediaFileType { get; set; }

        [DataMember(IsRequired = false)]
        public MediaFileType? AudioPodcastMediaFileType { get; set; }

        [DataMember(IsRequired = false)]
        public HlsDetails? HlsDetails { get; set; }

        [DataMember(IsRequired = false)]
        public PodcastDetails? PodcastDetails { get; set; }

        /// <summary>
        /// DefaultThumbnailTime always has a value, while UserSetThumbnailTime is null when no time
        /// was given.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double DefaultThumbnailTime { get; set; }

        [DataMember(IsRequired = false)]
        public double? UserSetThumbnailTime { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? CustomThumbnailId { get; set; }

        /// <summary>
        /// Private and never set by the constructor, so its only source is an incoming payload.
        /// EmitDefaultValue = false keeps it out of the output while it is null.
        /// </summary>
        [Obsolete("BUGBUG: 31945: stop using obsolete sessiongroup and session members")]
        [DataMember(EmitDefaultValue = false)]
        private bool? UseAcl { get; set; }

        /// <summary>
        /// AclInherit and IsPublic have private setters, and the constructor does not set them.
        /// Their values therefore come only from deserialization, with IsPublic possibly changed
        /// afterwards by FixIsPublic.
        /// </summary>
        [Obsolete("BUGBUG: 31945: stop using obsolete sessiongroup and session members")]
        [DataMember(EmitDefaultValue = false)]
        public bool? AclInherit { get; private set; }

        [Obsolete("BUGBUG: 31945: stop using obsolete sessiongroup and session members")]
        [DataMember(EmitDefaultValue = false)]
        public bool? IsPublic { get; private set; }

        /// <summary>
        /// If this is a copied delivery, and we are copying from a different site, this is the
        /// public id of the original copy source delivery.
        /// </summary>
        [DataMember]
        public Guid? CopiedFromDeliveryPublicId { get; set; }

        /// <summary>
        /// When this value is false while copy files complete on scanner it may result in an in progress
        /// file copy being interrupted or permantently aborted.
        /// 
        /// Online delivery file copy can also set this flag when it must fall back to copying in the web
        /// server process.
        /// </summary>
        [DataMember]
        public bool? FilesCopied { get; set; }

        /// <summary>
        /// The currently used custom thumbnail, null if none selected
        /// </summary>
        [DataMember]
        public Guid? DeliveryThumbnailPublicId { get; set; }

        /// <summary>
        /// an override for the AGC setting on a single delivery in a session
        /// </summary>
        [DataMember]
        public bool? NormalizeVolume { get; set; }

        /// <summary>
        /// an override for the disable seek on first view setting of a folder
        /// </summary>
        [DataMember]
        public bool? DisableSeekOnFirstView { get; set; }

        /// <summary>
        /// OnDeserialized makes the serializer call this after every member has been read, so
        /// UseAcl and AclInherit are both in place by then. If either one is missing, IsPublic
        /// keeps whatever value the payload supplied.
        /// </summary>
        [OnDeserialized]
        private void FixIsPublic(StreamingContext c)
        {
            if (this.UseAcl != null && this.AclInherit != null)
            {
                // IsPublic becomes true only when both flags are false. UseAcl false with
                // AclInherit false gives true; UseAcl true with AclInherit false gives false, and
                // so does UseAcl false with AclInherit true.
                IsPublic = (!(bool)this.UseAcl && !(bool)this.AclInherit);
                // Clearing UseAcl means it is not written when this object is serialized again,
                // while AclInherit and the derived IsPublic are kept. A later deserialization of
                // that output then finds UseAcl null and leaves IsPublic as it stands.
                this.UseAcl = null;
            }
        }
    }
}
