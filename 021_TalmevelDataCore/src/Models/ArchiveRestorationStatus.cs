/*
 * Stages of restoring archived content, from NotRequested (0) to Failure (4).
 */
namespace Talmevel.Data.Core.Models
{
    public enum ArchiveRestorationStatus
    {
        NotRequested = 0,
        Requested = 1,
        InProgress = 2,
        Completed = 3,
        Failure = 4
    }
}
