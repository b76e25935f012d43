/*
 * One optional flag; null means unset, distinct from true or false.
 */
namespace Talmevel.Data.Core.Repositories
{
    public class FolderRepositoryAdditionalContext
    {
        public bool? ForceHierarchyReadSproc { get; set; }
    }
}
