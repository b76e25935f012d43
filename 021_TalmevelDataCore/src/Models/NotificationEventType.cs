namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Defines the types of notification events.
    /// </summary>
    public enum NotificationEventType
    {
        /// <summary>
        /// A user commented on content owned by the target user.
        /// </summary>
        CommentAddedToOwnedContent = 0,

        /// <summary>
        /// A user commented on content that is part of a thread the target user is participating in.
        /// </summary>
        CommentAddedToParticipatingThread = 1,

        /// <summary>
        /// The contract usage quota has been exceeded.
        /// </summary>
        ContractUsageQuotaExceeded = 2,

        /// <summary>
        /// The stored hours threshold has been exceeded.
        /// </summary>
        StoredHoursThresholdExceeded = 3,

        /// <summary>
        /// The archived hours threshold has been exceeded.
        /// </summary>
        ArchivedHoursThresholdExceeded = 4,

        /// <summary>
        /// The created hours threshold has been exceeded.
        /// </summary>
        CreatedHoursThresholdExceeded = 5,

        /// <summary>
        /// The public delivered hours threshhold has been exceeded.
        /// </summary>
        PublicDeliveredHoursThresholdExceeded = 6,

        /// <summary>
        /// The target user was mentioned in a comment.
        /// </summary>
        CommentUserMention = 12
    }
}
