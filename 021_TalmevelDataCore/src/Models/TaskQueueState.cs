/*
 * Task queueing states, stored as a byte, with Unqueued as the zero default.
 */
namespace Talmevel.Data.Core.Models
{
    public enum TaskQueueState : byte
    {
        Unqueued = 0,
        Queued = 1,
        Queueing = 2,
        NotQueueable = 3
    }
}
