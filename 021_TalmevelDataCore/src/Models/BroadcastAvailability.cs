/*
 * Whether a broadcast slot is available, disabled or reserved, numbered zero to two.
 */
namespace Talmevel.Data.Core.Models
{
    public enum BroadcastAvailability
    {
        Available = 0,
        Disabled = 1,
        Reserved = 2,
    }
}
