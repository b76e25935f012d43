/*
 * Subscribable target kinds, numbered zero to two.
 */
namespace Talmevel.Data.Core.Models
{
    public enum SubscribableType
    {
        SessionGroup = 0,
        User = 1,
        Tag = 2
    }
}
