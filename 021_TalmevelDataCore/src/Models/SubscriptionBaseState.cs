/*
 * Subscription states; value 2 is unused, so it matches no member.
 */
namespace Talmevel.Data.Core.Models
{
    public enum SubscriptionBaseState
    {
        UNKNOWN = 0,
        ACTIVE = 1,
        PENDING = 3,
        CANCELED = 4,
        EXPIRED = 5
    }
}
