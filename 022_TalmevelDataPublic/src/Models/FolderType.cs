/*
 * Folder kinds 0 to 5. Normal is 0 and the default.
 */
namespace Talmevel.Data.Public.Models
{
    public enum FolderType
    {
        Normal = 0,
        Sandbox = 1,
        SandboxRoot = 2,
        SandboxArchiveRoot = 3,
        ClosedDropbox = 4,
        StudentSubmission = 5
    }
}
