namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the base state of an active or historical subscription.
    /// </summary>
    public enum SubscriptionBaseState
    {
        /// <summary>
        /// Unknown status.
        /// </summary>
        UNKNOWN,
        /// <summary>
        /// Subscription is currently being applied.
        /// </summary>
        ACTIVE,
        /// <summary>
        /// Subscription is scheduled to be applied on a future date.
        /// </summary>
        FUTURE,
        /// <summary>
        /// Subscription is scheduled to be applied as a result of peding activity.
        /// </summary>
        PENDING,
        /// <summary>
        /// Subscription has been canceled.
        /// </summary>
        CANCELED,
        /// <summary>
        /// Subscription is no longer applied.
        /// </summary>
        EXPIRED
    }
}
