/*
 * Session statuses; Created is zero and each later member counts up by one.
 */
namespace Talmevel.Data.Core.Models
{
    public enum SessionStatus
    {
        Created = 0,
        Scheduled,
        Recording,
        Processing,
        Complete,
        Live,
        Archived,
    }
}
