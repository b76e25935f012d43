/*
 * Kind of change; values are implicit, so Insert is 0, Delete 1 and Update 2, and reordering
 * renumbers them.
 */
namespace Talmevel.Data.Core.Models
{
    public enum ChangeType
    {
        Insert,
        Delete,
        Update,
    }
}
