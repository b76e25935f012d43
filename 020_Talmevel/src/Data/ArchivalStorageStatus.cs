/*
 * Archive states with explicit values, so each entry keeps its number if the list is reordered.
 */
namespace Talmevel.Data
{
    public enum ArchivalStorageStatus
    {
        NotArchived = 0,
        Archived = 1,
        ArchiveFailure = 2,
        RestoreFailure = 3,
        NothingToArchive = 4,
        ArchiveCleanupFailure = 5,
        RestoreCleanupFailure = 6,
    }
}
