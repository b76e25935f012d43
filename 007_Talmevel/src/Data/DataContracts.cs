/*
 * Declares the serializable data contracts that carry viewer, delivery, session and user-access
 * details, mostly as plain fields or auto-properties with no behaviour of their own.
 * ViewerDeliveryParams can copy itself member by member through Clone. VersionableContract reads a
 * VersionAttribute from the runtime type in its constructor and stamps that number into the
 * serialized Version member. SessionPublicNotes builds on that base, so each instance carries both
 * its version number and a set of user names.
 */
using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;
using Talmevel.Server.Services;
using Talmevel.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel.Syndication;

namespace Talmevel.Data
{
    [DataContract]
    public class Contributor
    {
        [DataMember]
        public string UserKey;
        [DataMember]
        public string DisplayName;
        [DataMember]
        public string Bio;
    }

    [DataContract]
    public class ViewerParams
    {
        [DataMember]
        public string DeliveryPublicID;
        [DataMember]
        public string ApplicationPath;
        [DataMember]
        public string LoginURL;
        [DataMember]
        public string EmbedURL;
        [DataMember]
        public bool UseWMP;
        [DataMember]
        public string ErrorMessage;
        [DataMember]
        public string Version;
        /// <summary>
        /// Nullable so that the absence of a start position can be told apart from a start at zero
        /// seconds.
        /// </summary>
        [DataMember]
        public double? StartTime;
        [DataMember]
        public string PlayerXapLocation;
        [DataMember]
        public string InviteTokenID;
        [DataMember]
        public bool IsScorm;
    }

    [DataContract]
    public class ViewerDeliveryParams
    {
        [DataMember]
        public bool AllowPublicNotes;
        [DataMember]
        public int BroadcastRefreshInterval;
        [DataMember]
        public SimpleDelivery Delivery;
        [DataMember]
        public string EmbedUrl;
        [DataMember]
        public Guid SessionId;
        [DataMember]
        public string DownloadUrl;
        [DataMember]
        public Guid InvocationId;
        [DataMember]
        public bool PodcastCompleted;
        /// <summary>
        /// Unlike most members of this class, this is a property, but it is still serialized and
        /// still copied by Clone.
        /// </summary>
        [DataMember]
        public AclRoleType SessionRole { get; set; }
        [DataMember]
        public string UserEmail;
        [DataMember]
        public string UserName;
        [DataMember]
        public string UserKey;
        [DataMember]
        public Guid? UserId;
        [DataMember]
        public int? UserRating;
        [DataMember]
        public bool UserCanCreateQuestionLists;
        [DataMember]
        public double LastViewingPosition;
        [DataMember]
        public int CompletionPercentage;
        [DataMember]
        public int BroadcastSegmentBackoff;
        [DataMember]
        public Guid? ViewerFileId;
        [DataMember]
        public double WebcastPingIntervalInSeconds; // Setting this to 0 means the client shouldn't ping

        /// <summary>
        /// Builds a new instance by assigning every member listed above, so a member added to the
        /// class stays at its default in clones unless it is also added here. The copy is shallow:
        /// Delivery is assigned rather than duplicated, so if SimpleDelivery is a reference type,
        /// both instances share one object.
        /// </summary>
        public ViewerDeliveryParams Clone()
        {
            return new ViewerDeliveryParams
            {
                AllowPublicNotes = AllowPublicNotes,
                BroadcastRefreshInterval = BroadcastRefreshInterval,
                Delivery = Delivery,
                DownloadUrl = DownloadUrl,
                EmbedUrl = EmbedUrl,
                SessionId = SessionId,
                SessionRole = SessionRole,
                InvocationId = InvocationId,
                PodcastCompleted = PodcastCompleted,
                UserCanCreateQuestionLists = UserCanCreateQuestionLists,
                UserEmail = UserEmail,
                UserKey = UserKey,
                UserId = UserId,
                UserName = UserName,
                UserRating = UserRating,
                LastViewingPosition = LastViewingPosition,
                CompletionPercentage = CompletionPercentage,
                BroadcastSegmentBackoff = BroadcastSegmentBackoff,
                ViewerFileId = ViewerFileId,
                WebcastPingIntervalInSeconds = WebcastPingIntervalInSeconds
            };
        }
    }

    [DataContract]
    public class TabletDeliveryParams
    {
        [DataMember]
        public SimpleDelivery Delivery;
        [DataMember]
        public PodcastUIEvents TabletUIEvents { get; set; }
        [DataMember]
        public Guid InvocationID { get; set; }
        [DataMember]
        public double MostRecentViewTime { get; set; }
        [DataMember]
        public string TabletDownloadUrl { get; set; }
        [DataMember]
        public string TabletStreamingUrl { get; set; }
        [DataMember]
        public string PhoneDownloadUrl { get; set; }
        [DataMember]
        public string PhoneStreamingUrl { get; set; }
    }

    [DataContract]
    public class SessionMetadata
    {
        [DataMember]
        public Guid PublicID { get; set; }
        [DataMember]
        public Guid SessionPublicID { get; set; }
        [DataMember]
        public Guid SessionGroupPublicID { get; set; }
        [DataMember]
        public string SessionAbstract { get; set; }
        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string SessionGroupShortName { get; set; }
        [DataMember]
        public string SessionGroupLongName { get; set; }
        [DataMember]
        public string SessionGroupAbstract { get; set; }
        [DataMember]
        public string SessionName { get; set; }
        [DataMember]
        public DateTime SessionStartTime { get; set; }
        [DataMember]
        public TimeSpan Duration { get; set; }
        [DataMember]
        public Contributor[] Contributors { get; set; }
        [DataMember]
        public double AverageRating { get; set; }
        [DataMember]
        public int RatingCount { get; set; }
        [DataMember]
        public SimpleTimestamp[] Timestamps { get; set; }
    }

    /// <summary>
    /// Both dates are nullable, so a missing start or end date stays null rather than defaulting to
    /// DateTime.MinValue.
    /// </summary>
    [DataContract]
    public class SessionAvailability
    {
        [DataMember]
        public DateTime? AvailabilityStartDate { get; set; }

        [DataMember]
        public DateTime? AvailabilityEndDate { get; set; }

        [DataMember]
        public bool IsDownloadAvailable { get; set; }
    }

    [DataContract]
    public class UserAccess
    {
        [DataMember]
        public bool IsAuthenticatedUser { get; set; }

        [DataMember]
        public bool HasCreatorAccess { get; set; }

        [DataMember]
        public bool HasRemoteRecorderAccess { get; set; }

        [DataMember]
        public bool IsUploadAllowed { get; set; }
    }

    /// <summary>
    /// Limited to classes and read back by the VersionableContract constructor. AllowMultiple and
    /// Inherited keep their defaults, so a class carries at most one and subclasses inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class VersionAttribute : Attribute
    {
        public int Value { get; set; }
    }

    [DataContract]
    public class VersionableContract
    {
        /// <summary>
        /// GetType() returns the most-derived runtime type, and the inherit flag also finds an
        /// attribute declared on an intermediate base class. For example, a subclass marked with
        /// Value = 3 gets Version 3, while a subclass with no attribute anywhere in its chain gets
        /// 0.
        /// </summary>
        public VersionableContract()
        {
            var versionAttribute = GetType().GetCustomAttributes(typeof(VersionAttribute), true).FirstOrDefault() as VersionAttribute;
            if (versionAttribute != null)
            {
                Version = versionAttribute.Value;
            }
            else
            {
                Version = 0;
            }
        }

        /// <summary>
        /// Has a public setter and is a data member, so a deserialized payload supplies its own
        /// value. DataContractSerializer does not run constructors, so the value comes from the
        /// payload rather than from the attribute.
        /// </summary>
        [DataMember]
        public int Version { get; set; }
    }

    [DataContract]
    public class SessionPublicNotes : VersionableContract
    {
        /// <summary>
        /// The set is created here so new instances start empty rather than null. Because
        /// deserialization skips constructors, an instance read from a payload that omits Usernames
        /// can still hold null.
        /// </summary>
        public SessionPublicNotes() : base()
        {
            Usernames = new HashSet<string>();
        }

        /// <summary>
        /// A HashSet keeps each user name once, so adding a name that is already present changes
        /// nothing.
        /// </summary>
        [DataMember]
        public HashSet<string> Usernames { get; set; }
    }
}
