using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes events for which notifications can be sent.
    /// </summary>
    [DataContract]
    public enum NotificationEventType
    {
        /// <summary>
        /// Notification is sent when a comment is added to a session that is owned by the user.
        /// </summary>
        [EnumMember]
        CommentAddedToOwnedContent,

        /// <summary>
        /// Notification is sent when a comment is added to a session thread in which the user previously participated.
        /// </summary>
        [EnumMember]
        CommentAddedToParticipatingThread,

        /// <summary>
        /// Notification is sent when contract hours usage has exceeded the contract quota.
        /// </summary>
        [EnumMember]
        ContractUsageQuotaExceeded,

        /// <summary>
        /// Notification is sent when stored hours has exceeded the notification threshold.
        /// </summary>
        [EnumMember]
        StoredHoursThresholdExceeded,

        /// <summary>
        /// Notification is sent when archived hours has exceeded the notification threshold.
        /// </summary>
        [EnumMember]
        ArchivedHoursThresholdExceeded,

        /// <summary>
        /// Notification is sent when created captioning hours has exceeded the notification threshold.
        /// </summary>
        [EnumMember]
        CreatedHoursThresholdExceeded,

        /// <summary>
        /// Notification is sent when public delivered hours has exceeded the notification threshold.
        /// </summary>
        [EnumMember]
        PublicDeliveredHoursThresholdExceeded,
    }
}
