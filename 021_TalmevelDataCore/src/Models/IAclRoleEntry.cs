/*
 * Extends IAclEntry with a non-nullable role, so every entry carries one.
 */
namespace Talmevel.Data.Core.Models
{
    public interface IAclRoleEntry : IAclEntry
    {
        AclRoleType roleType { get; set; }
    }
}
