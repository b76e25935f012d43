namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the status of a Recurly contract subscription.
    /// </summary>
    public enum RecurlyStatus
    {
        /// <summary>
        /// Unknown status.
        /// </summary>
        UNKNOWN,
        /// <summary>
        /// Customer has never subscribed.
        /// </summary>
        FREE_NEVER_SUBSCRIBED,
        /// <summary>
        /// Customer has subscribed in the past but is now in free status.
        /// </summary>
        FREE_PRIOR_SUBSCRIBED,
        /// <summary>
        /// Customer is currently subscribed.
        /// </summary>
        ACTIVE_SUBSCRIPTION,
        /// <summary>
        /// Customer's subscription has been canceled.
        /// </summary>
        CANCELED_SUBSCRIPTION
    }
}
