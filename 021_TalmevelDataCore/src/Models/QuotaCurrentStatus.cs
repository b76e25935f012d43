namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// QuotaCurrentStatus
    /// </summary>
    public class QuotaCurrentStatus
    {
        /// <summary>
        /// Whether or not the customer has a PaidModifier configured on the core backend
        /// </summary>
        public bool HasActivePaidModifier;

        /// <summary>
        /// Whether or not the customer has any PaidModifiers which are configured in Core,
        /// but will not become active until an upcoming date (not yet including an upcoming date,
        /// use the subscriptions endpoint to determine whether a Pro subscription is upcoming)
        /// </summary>
        public bool HasPendingPaidModifiers;

        /// <summary>
        /// Whether or not the customer has any PaidModifiers which are configured in Core,
        /// but have been canceled
        /// </summary>
        public bool HasCanceledPaidModifiers;
    }
}
