/*
 * Subscription statuses, with UNKNOWN at zero as the default for unset values.
 */
namespace Talmevel.Data.Core.Models
{
    public enum RecurlyStatus
    {
        UNKNOWN = 0,

        FREE_NEVER_SUBSCRIBED = 1,
        FREE_PRIOR_SUBSCRIBED = 2,

        ACTIVE_SUBSCRIPTION = 3,
        CANCELED_SUBSCRIPTION = 4,
    }
}
